/*
 * Extension methods let any component switch its collider on or off and keep chaining, attach
 * child objects through its GameObject, and check its tag.
 */
using UnityEngine;

public static class ComponentExtension
{
	public static T EnableCollider<T>(this T com, bool enabled) where T : Component
	{
		com.collider.enabled = enabled;
		return com;
	}
	
	public static GameObject AddChild(this Component com, GameObject prefab)
	{
		return NGUITools.AddChild(com.gameObject, prefab);
	}
	
	public static GameObject AddChild(this Component com, string resPath)
	{
		// This is called on the GameObject rather than the component, so it does not re-enter this
		// overload.
		return com.gameObject.AddChild(resPath);
	}
	
	public static bool IsTagOf(this Component com, string tag)
	{
		// A null or empty tag returns false before comparing, and string Equals compares
		// case-sensitively.
		return !string.IsNullOrEmpty(tag) && tag.Equals(com.tag);
	}
}
