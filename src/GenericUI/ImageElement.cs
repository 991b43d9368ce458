/*
 * Adds Image colour tweens on top of the scale tweens in GenericElement. Each interaction first
 * runs the base scale logic, then starts a matching colour tween. Colour tweens have their own id,
 * so scale and colour animate in parallel and cancel independently. Colour tweens target UIRect,
 * while the cached Image is only written directly at startup and around clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GenericUI
{
    public class ImageElement : GenericElement
    {
        Image uiImage;
        /// <summary>
        /// Cached on first use. It is used only for direct colour writes in Awake, on click, and
        /// when the click tween completes.
        /// </summary>
        private Image UIImage
        {
            get
            {
                if (uiImage != null) return uiImage;
                uiImage = gameObject.GetComponent<Image>();
                return uiImage;
            }
        }
        #region color settings
        [Tooltip("The default color")]
        public Color color_Default = Color.white;
        [Header("Tween Default Color")]
        [Tooltip("Should the animation tween the color?")]
        public bool color_TweenDefault;

        [Header("Tween Pointer Down Color")]
        [Tooltip("Should the animation tween the color when mouse is down?")]
        public bool color_TweenOnPointerDown;
        [Tooltip("The default color")]
        public Color color_OnPointerDown;

        [Header("Tween Hovering Color")]
        [Tooltip("Should the animation tween the color when mouse is hovering?")]
        public bool color_TweenHover;
        [Tooltip("The Hover color")]
        public Color color_Hover;

        [Header("Tween Click Color")]
        [Tooltip("Should the animation tween the color when clicked?")]
        public bool color_TweenClick;

        [Tooltip("The Hover color")]
        public Color color_Click;

        [Tooltip("The tween on hover scale easing")]
        public AnimationCurve color_curve_Click;

        #endregion

        protected override void Awake()
        {
            // Runs the base Awake first, so the default scale is applied before the default
            // colour.
            base.Awake();
            if (color_TweenDefault)
            {
                UIImage.color = color_Default;
            }
        }

        /// <summary>
        /// Separate from scaleTween, so cancelling a colour tween leaves the running scale tween
        /// alone.
        /// </summary>
        int colorTween;
        /// <summary>
        /// Unlike TweenDefaultScale, this does not check a flag. The pointer-down and hover
        /// fallbacks therefore tween to color_Default even when color_TweenDefault is off.
        /// </summary>
        void TweenDefaultColour()
        {
            LeanTween.cancel(colorTween);
            // Uses the base curve_Default easing; only the click tween uses its own curve.
            colorTween = LeanTween.color(UIRect, color_Default, tweenSeconds).setEase(curve_Default).id;
        }
        internal override void PlayTweenUIInteractionTween(UIInteractions uIInteractions)
        {
            // The scale tween for the same interaction starts first; the switch below adds the
            // colour tween alongside it.
            base.PlayTweenUIInteractionTween(uIInteractions);
            switch (uIInteractions)
            {
                case UIInteractions.Default:
                    if (color_TweenDefault)
                    {
                        TweenDefaultColour();
                    }
                    break;
                case UIInteractions.OnPointerDown:
                    if (color_TweenOnPointerDown)
                    {
                        LeanTween.cancel(colorTween);
                        colorTween = LeanTween.color(UIRect, color_OnPointerDown, tweenSeconds).setEase(curve_Default).id;
                    }
                    else
                    {
                        TweenDefaultColour();
                    }
                    break;
                case UIInteractions.OnPointerEnter:
                    if (color_TweenHover)
                    {
                        LeanTween.cancel(colorTween);
                        colorTween = LeanTween.color(UIRect, color_Hover, tweenSeconds).setEase(curve_Default).id;
                    }
                    else
                    {
                        TweenDefaultColour();
                    }
                    break;
                case UIInteractions.Click:
                    if (color_TweenClick)
                    {
                        LeanTween.cancel(colorTween);
                        // Resets to the default colour so every click flash starts from the same
                        // colour before tweening to color_Click.
                        UIImage.color = color_Default;
                        colorTween = LeanTween.color(UIRect, color_Click, tweenSeconds).setEase(color_curve_Click).setOnComplete(ColorTweenClickComplete).id;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Restores color_Default once the click tween finishes, so a click is a brief flash.
        /// </summary>
        private void ColorTweenClickComplete()
        {
            UIImage.color = color_Default;
        }
    }
}
