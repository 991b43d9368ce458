/*
 * Tweens a Text component's colour toward color_On or color_Off when the owning GenericUIToggle
 * changes. It runs a generic value tween that starts from the text's current colour and writes
 * each step through UpdateColor, so a reversal part-way through a fade continues from the colour
 * on screen.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(UnityEngine.UI.Text))]
	[System.Serializable]
	public class ToggleElementTextColor : ToggleElementBase
	{
		[Header ("Tween Default Color")]
		[Tooltip("The default color")]
		public Color color_On = Color.white;
		
		[Tooltip("The default color")]
		public Color color_Off = Color.clear;
		
		[Tooltip ("The color tween easing")]
		public AnimationCurve color_curve;

		protected UnityEngine.UI.Text uiText;
		
		protected UnityEngine.UI.Text UIText
		{
			get
			{
				if (uiText != null) {
					return uiText;
				}
				uiText = this.gameObject.GetComponent<UnityEngine.UI.Text>();
				return uiText;
			}
		}

		private int colorTween;
		
		internal override void ToggleOn ()
		{
			LeanTween.cancel (colorTween);
			// Starting from UIText.color rather than color_Off avoids a jump when the previous
			// fade was cancelled part-way.
			colorTween = LeanTween.value (ElProp.GO, UIText.color, color_On, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).setOnUpdate(this.UpdateColor).id;
		}
		
		internal override void ToggleOff ()
		{
			LeanTween.cancel (colorTween);
			colorTween = LeanTween.value (ElProp.GO, UIText.color, color_Off, tweenSeconds).setEase (color_curve).setDelay (tweenDelay).setOnUpdate(this.UpdateColor).id;
		}

		void UpdateColor (Color color)
		{
			UIText.color = color;
		}
	}
}
