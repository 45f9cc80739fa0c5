using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	/// <summary>
	/// Methods that extend AudioSource and allow to directly create and control audio tweens from them
	/// </summary>
	public static class DOTweenModuleAudio
	{
		#region Shortcuts
		
		/// <summary>Tweens an AudioSource's volume to the given value.
		/// Also stores the AudioSource as the tween's target so it can be used for filtered operations</summary>
		/// <param name="duration">The duration of the tween</param>
		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			// AudioSource volume ranges from 0 to 1, so the end value is clamped. Pitch below is
			// not clamped.
			if (endValue < 0) endValue = 0;
			else if (endValue > 1) endValue = 1;
			// SetTarget lets filtered calls, such as killing by this AudioSource, find the tween.
			return DOTween.To(()=> target.volume, x=> target.volume = x, endValue, duration)
				.SetTarget(target);
		}
		
		/// <summary>Tweens an AudioSource's pitch to the given value.
		/// Also stores the AudioSource as the tween's target so it can be used for filtered operations</summary>
		/// <param name="duration">The duration of the tween</param>
		public static Tweener DOPitch(this AudioSource target, float endValue, float duration)
		{
			return DOTween.To(()=> target.pitch, x=> target.pitch = x, endValue, duration)
				.SetTarget(target);
		}

		#endregion
		#region Special
		
		#endregion
	}
}
