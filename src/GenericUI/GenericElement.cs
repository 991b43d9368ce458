/*
 * Tweens the object's scale with LeanTween for each UIInteractions state. Awake snaps to
 * scale_Default when default scaling is on. PlayTweenUIInteractionTween then picks a target scale
 * for the interaction. Each branch first cancels the tween stored in scaleTween, so only one scale
 * tween runs at a time. Pointer down and hover fall back to the default scale when their own flag
 * is off. Click resets to the default, tweens to scale_Click with its own curve, and snaps back
 * when the tween completes.
 */
using UnityEngine;


namespace GenericUI
{
    public class GenericElement : DefaultUIProperties
    {
        /// <summary>
        /// One duration shared by every scale tween here, and by the colour tweens in subclasses.
        /// </summary>
        [Tooltip("Tween duration")]
        public float tweenSeconds = 1;

        [Header("Tween Settings")]
        [Tooltip("The delay before animation begins")]
        public float tweenDelay;

        #region scale settings
        [Tooltip("The default scale")]
        public Vector3 scale_Default = Vector3.one;

        [Tooltip("The default tween scale easing")]
        public AnimationCurve curve_Default;

        [Header("Tween Default scale")]
        [Tooltip("Should the animation tween the scale?")]
        public bool scale_TweenDefault;

        [Header("Tween Pointer Down scale")]
        [Tooltip("Should the animation tween the scale on mouse down?")]
        public bool scale_TweenOnPointerDown;

        [Tooltip("On Pointer Down scale")]
        public Vector3 scale_OnPointerDown;

        [Header("Tween Hover scale")]
        [Tooltip("Should the animation tween the scale on hover?")]
        public bool scale_TweenOnHover;

        [Tooltip("On Pointer is Hovering over ui scale")]
        public Vector3 scale_OnHover;

        [Header("Tween Click scale")]
        [Tooltip("Should the animation tween the scale on Click?")]
        public bool scale_TweenClick;
        [Tooltip("On Pointer is Hovering over ui scale")]
        public Vector3 scale_Click;
        [Tooltip("The tween on hover scale easing")]
        public AnimationCurve scale_curve_Click;

        #endregion

        protected virtual void Awake()
        {
            if (scale_TweenDefault)
            {
                UITransform.localScale = scale_Default;
            }
        }

        /// <summary>
        /// Id of the most recently started scale tween, used to cancel it before the next one
        /// starts.
        /// </summary>
        int scaleTween;
        /// <summary>
        /// Does nothing unless scale_TweenDefault is set, so the pointer-down and hover fallbacks
        /// are also skipped when default scaling is off.
        /// </summary>
        void TweenDefaultScale()
        {
            if (scale_TweenDefault)
            {
                LeanTween.cancel(scaleTween);
                scaleTween = LeanTween.scale(GO, scale_Default, tweenSeconds).setEase(curve_Default).id;
            }

        }
        internal virtual void PlayTweenUIInteractionTween(UIInteractions uIInteractions)
        {
            switch (uIInteractions)
            {
                case UIInteractions.Default:
                    if (scale_TweenDefault)
                    {
                        TweenDefaultScale();
                    }
                    break;
                case UIInteractions.OnPointerDown:
                    if (scale_TweenOnPointerDown)
                    {
                        Debug.Log("scale_TweenOnPointerDown");
                        LeanTween.cancel(scaleTween);
                        scaleTween = LeanTween.scale(GO, scale_OnPointerDown, tweenSeconds).setEase(curve_Default).id;
                    }
                    else
                    {
                        // Example: with scale_TweenOnPointerDown off and scale_TweenDefault on,
                        // pressing tweens back to scale_Default instead of leaving the hover scale
                        // in place.
                        TweenDefaultScale();
                    }
                    break;
                case UIInteractions.OnPointerEnter:
                    if (scale_TweenOnHover)
                    {
                        LeanTween.cancel(scaleTween);
                        scaleTween = LeanTween.scale(GO, scale_OnHover, tweenSeconds).setEase(curve_Default).id;
                    }
                    else
                    {
                        TweenDefaultScale();
                    }
                    break;
                case UIInteractions.Click:
                    if (scale_TweenClick)
                    {
                        LeanTween.cancel(scaleTween);
                        // Jumping to the default first makes every click pulse start from the same
                        // scale, even when a hover or press tween was halfway through.
                        UITransform.localScale = scale_Default;
                        scaleTween = LeanTween.scale(GO, scale_Click, tweenSeconds).setEase(scale_curve_Click).setOnComplete(ClickScaleComplete).id;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when the click tween finishes, so a click always ends at scale_Default rather
        /// than staying at scale_Click.
        /// </summary>
        private void ClickScaleComplete()
        {
            UITransform.localScale = scale_Default;
        }
    }
}
