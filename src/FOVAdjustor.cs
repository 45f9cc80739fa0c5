/*
 * Enlarges the camera's field of view once on start by the screen-to-design ratio; a 1080x1920
 * portrait screen gives 0.6*1920/1080 ≈ 1.07.
 */
using UnityEngine;

/// <summary>
/// 根据屏幕宽高比和横竖屏状态放大摄像机的fov，使画面填满屏幕。
/// </summary>
public class FOVAdjustor : MonoBehaviour
{	
	void Start() 
	{
		//屏幕比例与设计比例的比值大于1时，
		//按该比值放大相机的fov来填充满屏幕。
		float ratio;
		if(Phone.IsLandScape)
		{
			ratio = Screen.height / (0.6f * Screen.width);
		}
		else
		{
			ratio = 0.6f * Screen.height / Screen.width;
		}
		
		if(ratio > 1)
		{
			camera.fieldOfView *= ratio;
		}
	}
}
