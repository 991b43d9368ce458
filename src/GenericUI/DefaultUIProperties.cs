/*
 * Abstract base that caches the component's Transform, RectTransform and GameObject the first time
 * each property is read. Subclasses reuse these cached values instead of looking them up again.
 */
using UnityEngine;
namespace GenericUI
{
    public abstract class DefaultUIProperties : MonoBehaviour
    {
        protected Transform uiTransform;
        /// <summary>
        /// ui transform property
        /// </summary>
        internal Transform UITransform
        {
            get
            {
                if (uiTransform != null) return uiTransform;
                uiTransform = transform;
                return uiTransform;
            }
        }
        protected RectTransform uiRect;
        internal RectTransform UIRect
        {
            get
            {
                if (uiRect != null) return uiRect;
                // If the object has no RectTransform, this stays null, so every later read runs
                // GetComponent again.
                uiRect = gameObject.GetComponent<RectTransform>();
                return uiRect;
            }
        }
        protected GameObject gO;
        internal GameObject GO
        {
            get
            {
                if (gO != null) return gO;
                gO = gameObject;
                return gO;
            }
        }
    }
}
