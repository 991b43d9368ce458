/*
 * Fades the colour of its element between color_On and color_Off with a LeanTween colour tween,
 * waiting tweenDelay first and easing by color_curve. Each call cancels the previous tween by its
 * stored id before starting a new one, so quick switching heads toward the latest target. It
 * matches ToggleElementColor but stands alone instead of deriving from ToggleElementBase.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(ElementProperties), typeof(UnityEngine.UI.Image))]
	public class IconSwitch : MonoBehaviour
	{
		protected ElementProperties elementProperties;
		protected ElementProperties ElProp
		{
			get
			{
				if (elementProperties != null) {
					return elementProperties;
				}
				elementProperties = this.gameObject.GetComponent<ElementProperties>();
				return elementProperties;
			}
		}
		
		[Header("Tween Settings")]
		
		[Tooltip("The delay before animation begins")]
		public float tweenDelay;
		
		[Tooltip("Tween duration")]
		public float tweenSeconds = 1f;
		
		[Header ("Tween Default Color")]
		[Tooltip("The default color")]
		public Color color_On = Color.white;
		
		[Tooltip("The default color")]
		public Color color_Off = Color.clear;

		[Tooltip ("The color tween easing")]
		public AnimationCurve color_curve;

		private int colorTween;

		internal void ToggleOn ()
		{
			LeanTween.cancel (colorTween);
			colorTween = LeanTween.color (ElProp.UIRect, color_On, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).id;
		}

		internal void ToggleOff ()
		{
			LeanTween.cancel (colorTween);
			colorTween = LeanTween.color (ElProp.UIRect, color_Off, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).id;
		}
	}
}
