/*
 * Tweens the local scale of its element for each interaction state that GenericInteractiveUI
 * replays. Pointer-down and hover tween to their own scales when enabled and otherwise fall back
 * to scale_Default, and that fallback runs only when scale_TweenDefault is set. A click cancels
 * any running tween, snaps to scale_Default, tweens to scale_Click with scale_curve_Click, then
 * snaps back on completion. Unlike the image and alpha elements, it needs no extra component.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[System.Serializable]
	public class InteractionElementScale : InteractionElementBase
	{
		[Tooltip("The default scale")]
		public Vector3 scale_Default = Vector3.one;
		
		[Header ("Tween Default scale")]
		[Tooltip("Should the animation tween the scale?")]
		public bool scale_TweenDefault;
		
		[Header ("Tween Pointer Down scale")]
		[Tooltip("Should the animation tween the scale on mouse down?")]
		public bool scale_TweenOnPointerDown;
		
		[Tooltip("On Pointer Down scale")]
		public Vector3 scale_OnPointerDown;
		
		[Header ("Tween Hover scale")]
		[Tooltip("Should the animation tween the scale on hover?")]
		public bool scale_TweenOnHover;
		
		[Tooltip("On Pointer is Hovering over ui scale")]
		public Vector3 scale_OnHover;
		
		
		[Header ("Tween Click scale")]
		[Tooltip("Should the animation tween the scale on Click?")]
		public bool scale_TweenClick;
		
		[Tooltip("On Pointer is Hovering over ui scale")]
		public Vector3 scale_Click;
		
		[Tooltip("The tween on hover scale easing")]
		public AnimationCurve scale_curve_Click;
		
		[Tooltip("Should the animation return?")]
		public bool scale_Click_PingPong;

		/// <summary>
		/// Snaps to scale_Default at start-up only when default tweening is enabled; otherwise the
		/// authored scale stays.
		/// </summary>
		protected void Awake ()
		{
			if (this.scale_TweenDefault)
			{
				this.ElProp.UITransform.localScale = this.scale_Default;
			}
		}
		/// <summary>
		/// Returns without cancelling when default tweening is off, so a pointer-down or hover
		/// whose own tween is disabled leaves any running tween alone.
		/// </summary>
		private void TweenDefaultScale ()
		{
			if (!this.scale_TweenDefault)
				return;
			LeanTween.cancel (this.tweenIndex);
			this.tweenIndex = LeanTween.scale (this.ElProp.GO, this.scale_Default, this.tweenSeconds).setEase (this.curve_Default).id;
		}
		internal override void PlayTweenUIInteractionTween (UIInteractions uIInteractions)
		{
			switch (uIInteractions)
			{
			default:
				return;
			case UIInteractions.Default:
				if (!this.scale_TweenDefault)
					return;
				this.TweenDefaultScale ();
				return;
			case UIInteractions.OnPointerDown:
				if (this.scale_TweenOnPointerDown) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.scale (this.ElProp.GO, this.scale_OnPointerDown, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultScale ();
				return;
			case UIInteractions.OnPointerEnter:
				// Example: with scale_TweenOnHover on and scale_OnHover (1.1, 1.1, 1), the element
				// grows by ten percent in x and y over tweenSeconds, eased by curve_Default.
				if (this.scale_TweenOnHover) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.scale (this.ElProp.GO, this.scale_OnHover, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultScale ();
				return;
			case UIInteractions.Click:
				if (!this.scale_TweenClick)
					return;
				LeanTween.cancel (this.tweenIndex);
				this.ElProp.UITransform.localScale = this.scale_Default;
				if (!this.scale_Click_PingPong) {
					this.tweenIndex = LeanTween.scale (this.ElProp.GO, this.scale_Click, this.tweenSeconds).setEase (this.scale_curve_Click).setOnComplete (this.ClickScaleComplete).id;
					return;
				}
				// The ping-pong tween goes out and back to its start and the completion callback then
				// snaps exactly to scale_Default.
				this.tweenIndex = LeanTween.scale (this.ElProp.GO, this.scale_Click, this.tweenSeconds).setEase (this.scale_curve_Click).setOnComplete (this.ClickScaleComplete).setLoopPingPong (1).id;
				return;
			case UIInteractions.None:
				return;
			}
		}
		/// <summary>
		/// Set as the completion callback in both click branches, so a finished click tween settles
		/// exactly at scale_Default.
		/// </summary>
		private void ClickScaleComplete ()
		{
			this.ElProp.UITransform.localScale = this.scale_Default;
		}
	}
}
