using System;
using System.Collections.Generic;

/// <summary>
/// String-keyed message bus. Handlers take one object, the payload (null when none was sent).
/// A send calls the handlers registered when it began, so handlers may add or remove listeners.
/// </summary>
public static class MsgCenter
{
	private static Dictionary<string, Action<object>> mHandlers = new Dictionary<string, Action<object>>();

	public static void AddListener(string msg, Action<object> handler)
	{
		if (msg == null || handler == null)
			return;
		Action<object> cur;
		mHandlers.TryGetValue(msg, out cur);
		mHandlers[msg] = cur + handler;
	}

	public static void RemoveListener(string msg, Action<object> handler)
	{
		Action<object> cur;
		if (msg == null || handler == null || !mHandlers.TryGetValue(msg, out cur))
			return;
		cur -= handler;
		if (cur == null)
			mHandlers.Remove(msg);
		else
			mHandlers[msg] = cur;
	}

	public static void SendMsg(string msg)
	{
		SendMsg(msg, null);
	}

	public static void SendMsg(string msg, object obj)
	{
		Action<object> cur;
		if (msg != null && mHandlers.TryGetValue(msg, out cur) && cur != null)
			cur(obj);
	}
}
