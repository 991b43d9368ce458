/*
 * Slides a panel element between two anchored positions with LeanTween. Any running tween is
 * cancelled first, and only the show uses tweenDelay.
 */
using UnityEngine;

namespace GenericUI
{
    public class PanelElementPosition : PanelElementBase
    {
        [Tooltip("The tween default beginning local position")]
        public Vector3 tweenDefaultLocalPosition;

        [Tooltip("The tween end local position")]
        public Vector3 tweenToLocalPosition;

        internal override void Initiate()
        {
            // Initiate sets anchoredPosition, so the default vector is measured from the
            // RectTransform's anchors.
            ElProp.UIRect.anchoredPosition = tweenDefaultLocalPosition;
        }

        internal override void Activate()
        {
            LeanTween.cancel(tweenIndex);
            tweenIndex = LeanTween.move(ElProp.UIRect, tweenToLocalPosition, tweenSeconds).setEase(tweenCurve).setDelay(tweenDelay).id;
        }

        internal override void DeActivate(System.Action tweenCompleteCallback)
        {
            LeanTween.cancel(tweenIndex);
            tweenIndex = LeanTween.move(ElProp.UIRect, tweenDefaultLocalPosition, tweenSeconds).setEase(tweenCurve).setOnComplete(tweenCompleteCallback).id;
        }
    }
}
