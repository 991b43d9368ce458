/*
 * Keeps the sprite on this object's UI Image or SpriteRenderer in step with the active controller,
 * for the input chosen in ControllerInputType.
 */
using Game_Control.Controller;
using UnityEngine;
using UI = UnityEngine.UI;

namespace Game_Control.Controller
{
    public class SetControllerIcon : MonoBehaviour
    {
        public ControllerIcons.ControllerInputType ControllerInputType;
        UI.Image controllerIcon;
        SpriteRenderer spriteR;

        private void Start()
        {
            controllerIcon = gameObject.GetComponent<UI.Image>();
            spriteR = gameObject.GetComponent<SpriteRenderer>();

            // OnEnable runs before Start, so on the first enable its refresh finds both fields
            // still null; this call is the one that first sets the sprite.
            OnCIconsUpdate();
        }


        void OnEnable()
        {
            ControllerIcons.onCIconsUpdate += OnCIconsUpdate;
            OnCIconsUpdate();
        }

        private void OnDisable()
        {
            ControllerIcons.onCIconsUpdate -= OnCIconsUpdate;
        }

        /// <summary>
        /// Either target may be missing, and each one that is present gets the icon.
        /// </summary>
        void OnCIconsUpdate()
        {
            if (controllerIcon != null)
            {
                controllerIcon.sprite = ControllerIcons.GetCurrentController(ControllerInputType).icon;
            }

            if (spriteR != null)
            {
                spriteR.sprite = ControllerIcons.GetCurrentController(ControllerInputType).icon;
            }
        }
    }
}
