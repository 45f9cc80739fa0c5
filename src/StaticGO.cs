/*
 * Combines in Awake, so children must already be placed and stay unmoved afterwards.
 */
using UnityEngine;

/// <summary>
/// 将本类挂载在需要静态批处理的物体上，即可对其自身和子物体进行静态批处理。
/// </summary>
public class StaticGO : MonoBehaviour 
{
	private void Awake () 
	{
		StaticBatchingUtility.Combine(gameObject);
	}
}
