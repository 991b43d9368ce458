/*
 * Tweens its element's scale when the owning GenericUIToggle changes. Normally it goes to scale_On
 * or scale_Off. With offValueIsMidWay set, both directions instead snap to scale_On, tween to
 * scale_Off and ping-pong back, giving a pulse that ends where it began.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[System.Serializable]
	public class ToggleElementScale : ToggleElementBase
	{
		[Header ("Tween Scale")]
		[Tooltip("The local position when on")]
		public Vector3 scale_On ;
		
		[Tooltip ("Use the off tween value as a mid way point for looping back")]
		public bool offValueIsMidWay;
		
		[Tooltip("The local position when off")]
		public Vector3 scale_Off;
		
		[Tooltip ("The position tween easing")]
		public AnimationCurve scale_curve;
		
		private int scaleTween;
		
		internal override void ToggleOn ()
		{
			int loop = 0;
			// Example with offValueIsMidWay: with scale_On (1, 1, 1) and scale_Off (1.2, 1.2, 1),
			// the element jumps to 1, grows to 1.2 and shrinks back to 1, whichever way the toggle
			// turned.
			if (offValueIsMidWay) {
				loop = 1;
				LeanTween.cancel (scaleTween);
				ElProp.UITransform.localScale = scale_On;
				scaleTween = LeanTween.scale (ElProp.GO, scale_Off, tweenSeconds).setEase (scale_curve).setDelay (tweenDelay).setLoopPingPong (loop).id;
			}
			else
			{
				LeanTween.cancel (scaleTween);
				scaleTween = LeanTween.scale (ElProp.GO, scale_On, tweenSeconds).setEase (scale_curve).setDelay (tweenDelay).id;
			}
		}
		
		internal override void ToggleOff ()
		{
			int loop = 0;
			if (offValueIsMidWay) {
				loop = 1;
				ElProp.UITransform.localScale = scale_On;
				LeanTween.cancel (scaleTween);
				scaleTween = LeanTween.scale (ElProp.GO, scale_Off, tweenSeconds).setEase (scale_curve).setDelay (tweenDelay).setLoopPingPong (loop).id;
			}
			else
			{
				LeanTween.cancel (scaleTween);
				scaleTween = LeanTween.scale (ElProp.GO, scale_Off, tweenSeconds).setEase (scale_curve).setDelay (tweenDelay).id;
			}
		}
	}
}
