/*
 * Interactive UI element that copies IsInteractable onto the sibling Unity Button, which it finds
 * once and caches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace GenericUI
{
    public class GenericUIButton : GenericInteractiveUI
    {
        Button btn;
        internal Button Btn
        {
            get
            {
                if (btn != null) return btn;
                btn = gameObject.GetComponent<Button>();
                return btn;
            }
        }

        internal override bool IsInteractable
        {
            get
            {
                return isInteractable;
            }
            set
            {
                // The Button is updated before the stored flag, so the getter reports the value
                // that was last pushed to the Button.
                Btn.interactable = value;
                isInteractable = value;
            }
        }
    }
}
