/*
 * Moves its element in local space to position_On or position_Off when the owning GenericUIToggle
 * changes, easing by position_curve after tweenDelay. Each call cancels the previous move first,
 * so a reversal part-way starts from the current position.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[System.Serializable]
	public class ToggleElementPosition : ToggleElementBase
	{
		[Header ("Tween Position")]
		[Tooltip("The local position when on")]
		public Vector3 position_On ;
		
		[Tooltip("The local position when off")]
		public Vector3 position_Off;
		
		[Tooltip ("The position tween easing")]
		public AnimationCurve position_curve;
		
		private int positionTween;
		
		internal override void ToggleOn ()
		{
			LeanTween.cancel (positionTween);
			positionTween = LeanTween.moveLocal (ElProp.GO, position_On, tweenSeconds).setEase (position_curve).setDelay (tweenDelay).id;
		}
		
		internal override void ToggleOff ()
		{
			LeanTween.cancel (positionTween);
			positionTween = LeanTween.moveLocal (ElProp.GO, position_Off, tweenSeconds).setEase (position_curve).setDelay (tweenDelay).id;
		}
	}
}
