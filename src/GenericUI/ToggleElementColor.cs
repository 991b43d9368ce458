/*
 * Tweens its element's colour to color_On or color_Off when the owning GenericUIToggle changes,
 * waiting tweenDelay first. The previous tween is cancelled by id, so a quick reversal heads
 * straight for the new colour.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[System.Serializable]
	public class ToggleElementColor : ToggleElementBase
	{
		[Header ("Tween Default Color")]
		[Tooltip("The default color")]
		public Color color_On = Color.white;
		
		[Tooltip("The default color")]
		public Color color_Off = Color.clear;
		
		[Tooltip ("The color tween easing")]
		public AnimationCurve color_curve;

		private int colorTween;
		
		internal override void ToggleOn ()
		{
			LeanTween.cancel (colorTween);
			colorTween = LeanTween.color (ElProp.UIRect, color_On, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).id;
		}
		
		internal override void ToggleOff ()
		{
			LeanTween.cancel (colorTween);
			colorTween = LeanTween.color (ElProp.UIRect, color_Off, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).id;
		}
	}
}
