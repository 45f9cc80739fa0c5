/*
 * Copies DemoManager's current juice count into this object's UILabel every frame.
 */
using UnityEngine;

public class DemoCount : MonoBehaviour 
{
	private UILabel mCount;

	private void Start()
	{
		mCount = GetComponent<UILabel>();
	}
	
	private void Update()
	{
		mCount.SetText(SceneSingleton<DemoManager>.Instance.juice);
	}
}
