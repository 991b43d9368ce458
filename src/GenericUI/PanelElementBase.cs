/*
 * Base for tweened panel elements. Each subclass sets a start state in Initiate, tweens toward its
 * target in Activate and back in DeActivate, where the subclasses shown run the given callback
 * when the tween completes. Shared fields hold the duration, delay and easing curve. Cached
 * getters fetch the sibling ElementProperties and GenericUIPanel components that RequireComponent
 * keeps on the object.
 */
using UnityEngine;

namespace GenericUI
{
    [RequireComponent(typeof(ElementProperties), typeof(GenericUIPanel))]
    public abstract class PanelElementBase : MonoBehaviour
    {
        protected ElementProperties elementProperties;
        protected GenericUIPanel uiPanel;

        protected ElementProperties ElProp
        {
            get
            {
                if (elementProperties != null)
                    return elementProperties;
                else
                {
                    elementProperties = gameObject.GetComponent<ElementProperties>();
                    return elementProperties;
                }
            }
        }

        protected GenericUIPanel UIPanel
        {
            get
            {
                if (uiPanel != null)
                    return uiPanel;
                else
                {
                    uiPanel = gameObject.GetComponent<GenericUIPanel>();
                    return uiPanel;
                }
            }
        }

        [Tooltip("Tween duration")]
        public float tweenSeconds = 1f;
        [Tooltip("The delay before animation begins")]
        public float tweenDelay;

        /// <summary>
        /// Id of the running LeanTween; the subclasses cancel it before starting another, so only
        /// one tween drives the element.
        /// </summary>
        protected int tweenIndex;
        [Tooltip("The tween easing")]
        public AnimationCurve tweenCurve;

        internal abstract void Initiate();

        internal abstract void Activate();

        internal abstract void DeActivate(System.Action tweenCompleteCallback);
    }

}
