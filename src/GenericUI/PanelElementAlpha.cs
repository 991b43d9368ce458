/*
 * Fades a panel element through its CanvasGroup alpha with LeanTween. Input is switched on at the
 * start of Activate and off at the start of DeActivate. Each new tween first cancels the previous
 * one by its stored id, so a quick show-then-hide runs from the current alpha instead of stacking
 * two tweens.
 */
using UnityEngine;

namespace GenericUI
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PanelElementAlpha : PanelElementBase
    {
        private CanvasGroup cg;

        private CanvasGroup CG
        {
            get
            {
                if (cg != null)
                    return cg;
                else
                {
                    cg = gameObject.GetComponent<CanvasGroup>();
                    return cg;
                }
            }
        }

        [Tooltip("The tween default beginning alpha")]
        public float tweenDefaultAlpha;

        [Tooltip("The tween end alpha")]
        public float tweenToAlpha = 1f;

        internal override void Initiate()
        {
            // Starts at the default alpha and non-interactive, with raycasts passing through the
            // group.
            CG.alpha = tweenDefaultAlpha;
            CG.interactable = false;
            CG.blocksRaycasts = false;
        }

        internal override void Activate()
        {
            LeanTween.cancel(tweenIndex);
            CG.interactable = true;
            CG.blocksRaycasts = true;
            tweenIndex = LeanTween.alphaCanvas(CG, tweenToAlpha, tweenSeconds).setEase(tweenCurve).setDelay(tweenDelay).id;
        }

        internal override void DeActivate(System.Action tweenCompleteCallback)
        {
            LeanTween.cancel(tweenIndex);
            CG.interactable = false;
            CG.blocksRaycasts = false;
            // No delay is applied here, so hiding starts at once while showing waits tweenDelay;
            // the callback runs when the fade ends.
            tweenIndex = LeanTween.alphaCanvas(CG, tweenDefaultAlpha, tweenSeconds).setEase(tweenCurve).setOnComplete(tweenCompleteCallback).id;
        }
    }

}
