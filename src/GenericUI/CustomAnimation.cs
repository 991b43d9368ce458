/*
 * A GenericInteractiveUI whose IsInteractable always reads false, although the setter still stores
 * the value. PlayCustomClick plays the Click tween on every element in GenericButtonElements.
 */
using UnityEngine;

namespace GenericUI
{
    public class CustomAnimation : GenericInteractiveUI
    {
        internal override bool IsInteractable
        {
            get
            {
                return false;
            }
            set
            {
                isInteractable = value;
            }
        }

        public void PlayCustomClick()
        {
            foreach (InteractionElementBase item in GenericButtonElements)
            {
                item.PlayTweenUIInteractionTween(UIInteractions.Click);
            }
        }
    }
}
