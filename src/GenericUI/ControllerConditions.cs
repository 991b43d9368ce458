/*
 * Shows or hides the sibling GenericUIPanel according to input activity, but only while
 * hideWhenControllerConnected is set. Awake creates the ControllerInput and, if the flag is on,
 * sets the starting state from which devices are reported. OnEnable then subscribes to device
 * changes and to three input actions, and OnDisable removes the same handlers. Keyboard and
 * gamepad actions hide the panel and mouse activity shows it again. shouldShow holds the last
 * state written to the panel, and ShouldShowPanel exposes it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace GenericUI
{
    [RequireComponent(typeof(GenericUIPanel))]
    public class ControllerConditions : MonoBehaviour
    {
        /// <summary>
        /// Filled lazily by UIPanel; RequireComponent guarantees a GenericUIPanel on the same
        /// GameObject, so GetComponent finds one.
        /// </summary>
        protected GenericUIPanel uIPanel;
        protected GenericUIPanel UIPanel
        {
            get
            {
                if (uIPanel != null) return uIPanel;
                uIPanel = GetComponent<GenericUIPanel>();
                return uIPanel;
            }
        }
        [Tooltip("Hide panel when controller is connected")]
        public bool hideWhenControllerConnected = false;

        ControllerInput gameContollerInput;

        /// <summary>
        /// Lets the handlers skip repeated writes: after the first keyboard press hides the panel,
        /// further presses do nothing until mouse activity sets this back to true.
        /// </summary>
        bool shouldShow = true;
        internal bool ShouldShowPanel
        {
            get
            {
                return shouldShow;
            }
        }

        private void Awake()
        {
            // Created in Awake because Awake runs before OnEnable, which subscribes to this
            // object's actions straight away.
            gameContollerInput = new ControllerInput();
            if (hideWhenControllerConnected)
            {
                SetActiveState();
            }
        }

        private void OnEnable()
        {
            InputSystem.onDeviceChange += InputSystem_onDeviceChange;
            gameContollerInput.Listeners.MouseActive.performed += MouseActive_performed;
            gameContollerInput.Listeners.KeyboardActive.performed += KeyboardActive_performed;
            // Gamepad input goes to the keyboard handler, so it also hides the panel.
            gameContollerInput.Listeners.GamePad.performed += KeyboardActive_performed;

            gameContollerInput.Enable();
        }

        private void KeyboardActive_performed(InputAction.CallbackContext obj)
        {
            if (hideWhenControllerConnected && shouldShow)
            {
                shouldShow = false;
                UIPanel.IsVisuallyShowingPanel = false;
            }
        }

        private void MouseActive_performed(InputAction.CallbackContext obj)
        {
            if (hideWhenControllerConnected && !shouldShow)
            {
                shouldShow = true;
                UIPanel.IsVisuallyShowingPanel = true;
            }
        }

        private void OnDisable()
        {
            InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
            gameContollerInput.Listeners.MouseActive.performed -= MouseActive_performed;
            gameContollerInput.Listeners.KeyboardActive.performed -= KeyboardActive_performed;
            gameContollerInput.Listeners.GamePad.performed -= KeyboardActive_performed;
            // Disabled after the handlers are removed, matching the Enable at the end of OnEnable.
            gameContollerInput.Disable();
        }

        private void InputSystem_onDeviceChange(InputDevice arg1, InputDeviceChange arg2)
        {
            if (hideWhenControllerConnected)
            {
                SetActiveState();
            }
        }

        /// <summary>
        /// Hides the panel when a gamepad or a keyboard is reported. Otherwise visibility comes
        /// from the gamepadExists value read at the start.
        /// </summary>
        private void SetActiveState()
        {
            var gamepadExists = StaticGameTools.HasGamepad;
            if (StaticGameTools.HasGamepad || StaticGameTools.HasKeyboard)
            {
                shouldShow = false;
                UIPanel.IsVisuallyShowingPanel = false;
                return;
            }
            shouldShow = !gamepadExists;
            UIPanel.IsVisuallyShowingPanel = !gamepadExists;
        }
    }
}
