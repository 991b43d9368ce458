/*
 * Tweens a CanvasGroup's alpha for the interaction states that GenericInteractiveUI replays. Each
 * state has its own enable flag and target. Pointer-down and hover fall back to the default alpha
 * when their own tween is off, and that fallback runs only when alpha_TweenDefault is set. A click
 * snaps to the default, tweens to alpha_Click with its own curve, then snaps back. Each new tween
 * first cancels the one stored in tweenIndex.
 */
namespace GenericUI
{
	using UnityEngine;
	
	[RequireComponent(typeof(CanvasGroup))]
	[System.Serializable]
	public class InteractionElementAlpha : InteractionElementBase
	{
		[Tooltip("The default scale")]
		public float alpha_Default = 1f;

		private CanvasGroup cg;
		
		private CanvasGroup CG
		{
			get
			{
				if (cg != null) {
					return cg;
				}
				cg = this.gameObject.GetComponent<CanvasGroup>();
				return cg;
			}
		}
		
		[Header ("Tween Default alpha")]
		[Tooltip("Should the animation tween the scale?")]
		public bool alpha_TweenDefault;

		[Header ("Tween Pointer Down alpha")]
		[Tooltip("Should the animation tween the alpha on mouse down?")]
		public bool alpha_TweenOnPointerDown;

		[Tooltip("On Pointer Down scale")]
		public float alpha_OnPointerDown;

		[Header ("Tween Hover alpha")]
		[Tooltip("Should the animation tween the alpha on hover?")]
		public bool alpha_TweenOnHover;

		[Tooltip("On Pointer is Hovering over ui scale")]
		public float alpha_OnHover;

		[Header ("Tween Click alpha")]
		[Tooltip("Should the animation tween the scale on Click?")]
		public bool alpha_TweenClick;

		[Tooltip("On Pointer is Hovering over ui scale")]
		public float alpha_Click;

		[Tooltip("The tween on hover scale easing")]
		public AnimationCurve alpha_curve_Click;

		[Tooltip("Should the animation return?")]
		public bool alpha_Click_PingPong;

		/// <summary>
		/// Sets the starting alpha without a tween, and only when default tweening is enabled;
		/// otherwise the CanvasGroup keeps its authored alpha.
		/// </summary>
		protected void Awake ()
		{
			if (this.alpha_TweenDefault)
			{
				this.CG.alpha = this.alpha_Default;
			}
		}
		private void TweenDefaultAlpha ()
		{
			if (!this.alpha_TweenDefault)
				return;
			LeanTween.cancel (this.tweenIndex);
			// Uses curve_Default from the base; only the click tween uses alpha_curve_Click.
			this.tweenIndex = LeanTween.alphaCanvas (this.CG, this.alpha_Default, this.tweenSeconds).setEase (this.curve_Default).id;
		}
		internal override void PlayTweenUIInteractionTween (UIInteractions uIInteractions)
		{
			switch (uIInteractions)
			{
			default:
				return;
			case UIInteractions.Default:
				if (!this.alpha_TweenDefault)
					return;
				this.TweenDefaultAlpha ();
				return;
			case UIInteractions.OnPointerDown:
				if (this.alpha_TweenOnPointerDown) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.alphaCanvas (this.CG, this.alpha_OnPointerDown, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultAlpha ();
				return;
			case UIInteractions.OnPointerEnter:
				if (this.alpha_TweenOnHover) {
					LeanTween.cancel (this.tweenIndex);
					this.tweenIndex = LeanTween.alphaCanvas (this.CG, this.alpha_OnHover, this.tweenSeconds).setEase (this.curve_Default).id;
					return;
				}
				this.TweenDefaultAlpha ();
				return;
			case UIInteractions.Click:
				if (!this.alpha_TweenClick)
					return;
				LeanTween.cancel (this.tweenIndex);
				// Starting from the default makes repeated clicks replay the same motion instead
				// of continuing from wherever a cancelled tween stopped.
				this.CG.alpha = this.alpha_Default;
				if (!this.alpha_Click_PingPong) {
					this.tweenIndex = LeanTween.alphaCanvas (this.CG, this.alpha_Click, this.tweenSeconds).setEase (this.alpha_curve_Click).setOnComplete (this.ClickAlphaComplete).id;
					return;
				}
				// setLoopPingPong (1) makes the tween go out and come back; the completion callback
				// then resets to the default alpha either way.
				this.tweenIndex = LeanTween.alphaCanvas (this.CG, this.alpha_Click, this.tweenSeconds).setEase (this.alpha_curve_Click).setOnComplete (this.ClickAlphaComplete).setLoopPingPong (1).id;
				return;
			case UIInteractions.None:
				return;
			}
		}
		/// <summary>
		/// Example without ping-pong: with alpha_Default 1 and alpha_Click 0.5, the alpha fades to
		/// 0.5 over tweenSeconds, then this jumps straight back to 1.
		/// </summary>
		private void ClickAlphaComplete ()
		{
			this.CG.alpha = this.alpha_Default;
		}
	}
}
