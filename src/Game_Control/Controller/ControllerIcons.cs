/*
 * Tracks which kind of controller the player is using and supplies the matching button name and
 * icon to UI. Awake stores a single instance and detects the current gamepad. After that, device
 * changes and the keyboard and gamepad listener actions run detection again, and each detection
 * raises onCIconsUpdate so subscribers refresh. GetCurrentController picks a ControllerConfig by
 * the current type's enum value and returns the field for the requested input. The static members
 * reach through Instance, so this component must have woken first.
 */
using GenericUI;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.XInput;

namespace Game_Control.Controller
{
    public class ControllerIcons : MonoBehaviour
    {
        static ControllerIcons Instance; 

        /// <summary>
        /// Indexed by (int)ControllerType, so the array order must match the enum: Xbox at 0,
        /// Switch at 1, Playstation at 2, Keyboard at 3. The controllerType field inside each entry
        /// is not consulted.
        /// </summary>
        [SerializeField] private ControllerConfig[] ControllerConfigs;

        /// <summary>
        /// Holds Xbox, the enum default, until detection assigns it. Any is only a request to
        /// SetControllerType and is never stored here.
        /// </summary>
        private ControllerType currentMainController;

        internal static ControllerType CurrentMainController
        {
            get { return Instance.currentMainController; }
        }

        private ControllerInput gameContollerInput;

        public static ControlInput GetCurrentController(ControllerIcons.ControllerInputType controllerInputType)
        {
            // For example, with Keyboard current this reads ControllerConfigs[3]; an array with
            // fewer than four entries would throw here.
            ControllerConfig controllerConfig = Instance.ControllerConfigs[(int)CurrentMainController];

            switch (controllerInputType)
            {
                case ControllerInputType.Throw_Select:
                    return controllerConfig.Throw_Select;
                case ControllerInputType.Back:
                    return controllerConfig.Back;
                case ControllerInputType.Quickthrow:
                    return controllerConfig.Quickthrow;
                case ControllerInputType.Move:
                    return controllerConfig.Movement;
            }

            // None, and any other value not listed above, gets an empty ControlInput whose name
            // and icon are null.
            return new ControlInput();
        }

        public delegate void CIcons();

        /// <summary>
        /// Static multicast delegate that outlives any instance, so subscribers remove themselves
        /// in OnDisable.
        /// </summary>
        public static CIcons onCIconsUpdate;

        private bool isGamePad;

        public static bool IsGamePad
        {
            get => Instance.isGamePad;
        }

        /// <summary>
        /// Only the three console types count as gamepads; Keyboard and Any return false.
        /// </summary>
        private bool IsGamePadType(ControllerType typeToCheck)
        {
            switch (typeToCheck)
            {
                case ControllerType.Xbox:
                case ControllerType.Playstation:
                case ControllerType.Switch:
                    return true;

            }

            return false;
        }

        void Awake()
        {
            Instance = this;

            // Created in Awake so that OnEnable, which runs after Awake, can subscribe to its
            // actions.
            gameContollerInput = new ControllerInput();

            //Check Currently connected controller
            SetControllerType(ControllerType.Any);
        }

        private void OnEnable()
        {
            InputSystem.onDeviceChange += InputSystem_onDeviceChange;
            // These actions switch the type when input arrives from a device of the other kind.
            gameContollerInput.Listeners.KeyboardActive.performed += KeyboardActive_performed;
            gameContollerInput.Listeners.GamePad.performed += GamePad_performed;

            gameContollerInput.Listeners.Enable();
        }

        /// <summary>
        /// The Xbox argument only selects the branch of SetControllerType that reads
        /// Gamepad.current, which then sets the actual brand.
        /// </summary>
        private void GamePad_performed(InputAction.CallbackContext obj)
        {
            // While a gamepad type is already current, gamepad input does not run detection again.
            if (!IsGamePadType(currentMainController))
            {
                SetControllerType(ControllerType.Xbox);
            }
        }

        private void MouseActive_performed(InputAction.CallbackContext obj)
        {
        }


        private void KeyboardActive_performed(InputAction.CallbackContext obj)
        {
            if (currentMainController != ControllerType.Keyboard)
            {
                SetControllerType(ControllerType.Keyboard);
            }
        }

        private void OnDisable()
        {
            InputSystem.onDeviceChange -= InputSystem_onDeviceChange;
            gameContollerInput.Listeners.KeyboardActive.performed -= KeyboardActive_performed;
            gameContollerInput.Listeners.GamePad.performed -= GamePad_performed;
            gameContollerInput.Listeners.Disable();
        }

        /// <summary>
        /// Any connect, disconnect or other device change runs full detection from Gamepad.current.
        /// </summary>
        private void InputSystem_onDeviceChange(InputDevice arg1, InputDeviceChange arg2)
        {
            SetControllerType(ControllerType.Any);
        }

        void SetControllerType(ControllerType typeToCheck = ControllerType.Any)
        {
            // Checks the device class first, then the device name with case-sensitive substring
            // tests. A pad that matches none of the tests leaves currentMainController unchanged.
            void CheckConnectedGamePad(Gamepad currenGamePad)
            {
                if (currenGamePad is XInputController) //is Xbox
                {
                    currentMainController = ControllerType.Xbox;
                }
                else if (currenGamePad is DualShockGamepad) //is Playstation
                {
                    currentMainController = ControllerType.Playstation;
                }
                else if (currenGamePad.name.Contains("switch") || currenGamePad.name.Contains("joycon")) //Is switch
                {
                    currentMainController = ControllerType.Switch;
                }
                else if (currenGamePad.name.Contains("xbox") || currenGamePad.name.Contains("xbox"))
                {
                    currentMainController = ControllerType.Xbox;
                }
            }

            // Any falls back to Keyboard when no gamepad is present, for example after the last
            // pad is unplugged.
            if (typeToCheck == ControllerType.Any)
            {
                Gamepad currenGamePad = Gamepad.current; //Check if a current gamepad is connected

                if (currenGamePad != null) //If there is one
                {
                    CheckConnectedGamePad(currenGamePad);
                }
                else
                {
                    currentMainController = ControllerType.Keyboard;
                }
            }
            else if (typeToCheck == ControllerType.Keyboard)
            {
                currentMainController = ControllerType.Keyboard;
            }
            else
            {
                Gamepad currenGamePad = Gamepad.current; //Check if a current gamepad is connected
                CheckConnectedGamePad(currenGamePad);
            }


            // isGamePad is recomputed from the final type before listeners are told, so
            // subscribers that read IsGamePad see the new value.
            if (Instance.IsGamePadType(currentMainController))
            {
                isGamePad = true;
            }
            else
            {
                isGamePad = false;
            }

            // Raised on every call, even when the type did not change.
            onCIconsUpdate?.Invoke();
        }



        public enum ControllerInputType
        {
            Throw_Select,
            Back,
            Quickthrow,
            Move,
            None,
        }

        public enum ControllerType
        {
            Xbox,
            Switch,
            Playstation,
            Keyboard,
            Any
        }

        /// <summary>
        /// Serializable so that each controller's name and icon can be set in the Inspector.
        /// </summary>
        [System.Serializable]
        public struct ControlInput
        {
            public string name;
            public Sprite icon;
        }

        [System.Serializable]
        public struct ControllerConfig
        {
            public ControllerType controllerType;
            [Header("Buttons")]
            public ControlInput Throw_Select;
            public ControlInput Back;
            public ControlInput Quickthrow;
            public ControlInput Movement;
        }
    }
}
