/*
 * Tweens the colour of its element, which must carry an Image, for each interaction state that
 * GenericInteractiveUI replays. Hover and pointer-down tween to their own colours when enabled and
 * tween back to color_Default when disabled. Unlike the alpha and scale elements, that fallback
 * does not depend on color_TweenDefault. A click snaps to color_Default, tweens to color_Click
 * with color_curve_Click, then snaps back on completion, either once or as a ping-pong.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(UnityEngine.UI.Image))]
	[System.Serializable]
	public class InteractionElementImage : InteractionElementBase
	{
		[Tooltip("The default color")]
		public Color color_Default = Color.white;

		private UnityEngine.UI.Image uiImage;
		
		private UnityEngine.UI.Image UIImage
		{
			get
			{
				if (uiImage != null) {
					return uiImage;
				}
				uiImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
				return uiImage;
			}
		}
		
		[Header ("Tween Default Color")]
		[Tooltip("Should the animation tween the color?")]
		public bool color_TweenDefault;

		[Header ("Tween Pointer Down Color")]
		[Tooltip("Should the animation tween the color when mouse is down?")]
		public bool color_TweenOnPointerDown;

		[Tooltip("The default color")]
		public Color color_OnPointerDown;

		[Header ("Tween Hovering Color")]
		[Tooltip("Should the animation tween the color when mouse is hovering?")]
		public bool color_TweenHover;

		[Tooltip("The Hover color")]
		public Color color_Hover;

		[Header ("Tween Click Color")]
		[Tooltip("Should the animation tween the color when clicked?")]
		public bool color_TweenClick;

		[Tooltip("The Hover color")]
		public Color color_Click;

		[Tooltip("The tween on hover scale easing")]
		public AnimationCurve color_curve_Click;

		[Tooltip("Should the animation return?")]
		public bool color_Click_PingPong;

		/// <summary>
		/// Applies color_Default at once, but only when default tweening is on.
		/// </summary>
		protected void Awake ()
		{
			if (this.color_TweenDefault)
			{
				this.UIImage.color = this.color_Default;
			}
		}
		/// <summary>
		/// No flag check here, so callers that fall back to it always move the colour back to
		/// color_Default.
		/// </summary>
		private void TweenDefaultColour ()
		{
			LeanTween.cancel (this.tweenIndex);
			this.tweenIndex = LeanTween.color (this.ElProp.UIRect, this.color_Default, this.tweenSeconds).setEase (this.curve_Default).id;
		}
		internal override void PlayTweenUIInteractionTween (UIInteractions uIInteractions)
		{
			switch (uIInteractions)
			{
			default:
				return;
			case UIInteractions.Default:
				if (!this.color_TweenDefault)
					return;
				this.TweenDefaultColour ();
				return;
			case UIInteractions.OnPointerDown:
				if (this.color_TweenOnPointerDown) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.color (this.ElProp.UIRect, this.color_OnPointerDown, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultColour ();
				return;
			case UIInteractions.OnPointerEnter:
				if (this.color_TweenHover) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.color (this.ElProp.UIRect, this.color_Hover, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultColour ();
				return;
			case UIInteractions.Click:
				if (!this.color_TweenClick)
					return;
				LeanTween.cancel (this.tweenIndex);
				// Resetting first means each click starts from the default colour, not from where
				// a cancelled tween left off.
				this.UIImage.color = this.color_Default;
				if (!this.color_Click_PingPong) {
					this.tweenIndex = LeanTween.color (this.ElProp.UIRect, this.color_Click, this.tweenSeconds).setEase (this.color_curve_Click).setOnComplete (this.ColorTweenClickComplete).id;
					return;
				}
				// With ping-pong the tween goes to color_Click and returns to its start, and the
				// completion callback then sets color_Default exactly.
				this.tweenIndex = LeanTween.color (this.ElProp.UIRect, this.color_Click, this.tweenSeconds).setEase (this.color_curve_Click).setOnComplete (this.ColorTweenClickComplete).setLoopPingPong (1).id;
				return;
			case UIInteractions.None:
				return;
			}
		}
		/// <summary>
		/// Example: with color_Default white and color_Click grey and no ping-pong, the image fades
		/// to grey and then returns to white at once.
		/// </summary>
		private void ColorTweenClickComplete ()
		{
			this.UIImage.color = this.color_Default;
		}
	}
}
