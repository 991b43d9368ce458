/*
 * Scales a panel element between a default and a target scale with LeanTween. Activate waits
 * tweenDelay, while DeActivate starts at once and fires the callback on completion.
 */
using UnityEngine;

namespace GenericUI
{
    public class PanelElementScale : PanelElementBase
    {
        [Tooltip("The tween default beginning scale")]
        public Vector3 tweenDefaultScale = Vector3.one;

        /// <summary>
        /// Defaults to zero, so Activate shrinks the element to nothing unless a value is set in
        /// the Inspector.
        /// </summary>
        [Tooltip("The tween end scale")]
        public Vector3 tweenToScale;

        internal override void Initiate()
        {
            ElProp.UITransform.localScale = tweenDefaultScale;
        }

        internal override void Activate()
        {
            LeanTween.cancel(tweenIndex);
            tweenIndex = LeanTween.scale(ElProp.GO, tweenToScale, tweenSeconds).setEase(tweenCurve).setDelay(tweenDelay).id;
        }

        internal override void DeActivate(System.Action tweenCompleteCallback)
        {
            LeanTween.cancel(tweenIndex);
            tweenIndex = LeanTween.scale(ElProp.GO, tweenDefaultScale, tweenSeconds).setEase(tweenCurve).setOnComplete(tweenCompleteCallback).id;
        }
    }

}
