// The project's input actions. In Unity this class is generated from the ControllerInput.inputactions
// asset ("Generate C# Class"); here the same maps (Menu, Gameplay, Listeners) and actions are built in code
// with their bindings to the keyboard, gamepad and pointer. The README lists the bindings.
using System.Collections.Generic;
using UnityEngine.InputSystem;

/// <summary>
/// Each map is a list of actions, and every action is also held in its own field; the map structs
/// are views that read those fields through the wrapper.
/// </summary>
public class ControllerInput
{
    // Menu
    private readonly List<InputAction> m_Menu = new List<InputAction>();
    /// <summary>
    /// These are set once in the constructor, and each is also in m_Menu, which is what Enable and
    /// Disable go through.
    /// </summary>
    private readonly InputAction m_Menu_MenuOptionRight, m_Menu_MenuOptionLeft, m_Menu_MenuOptionUp, m_Menu_MenuOptionDown,
        m_Menu_MenuOptionSelect, m_Menu_MenuOptionSecondLeft, m_Menu_MenuOptionSecondRight, m_Menu_MenuTabRight,
        m_Menu_MenuTabLeft, m_Menu_StartButton, m_Menu_BackButton;
    // Gameplay
    private readonly List<InputAction> m_Gameplay = new List<InputAction>();
    private readonly InputAction m_Gameplay_Throw, m_Gameplay_Move, m_Gameplay_TapSwipe, m_Gameplay_WorldControllerSelection,
        m_Gameplay_MainTap, m_Gameplay_WorldBack, m_Gameplay_DreamButton, m_Gameplay_TouchWorld;
    // Listeners
    private readonly List<InputAction> m_Listeners = new List<InputAction>();
    private readonly InputAction m_Listeners_KeyboardActive, m_Listeners_MouseActive, m_Listeners_GamePad;

    public ControllerInput()
    {
        // Each action has the gamepad binding first and then the keyboard one; either device
        // triggers it.
        m_Menu_MenuOptionRight = Add(m_Menu, "MenuOptionRight", "<Gamepad>/dpad/right", "<Keyboard>/rightArrow");
        m_Menu_MenuOptionLeft = Add(m_Menu, "MenuOptionLeft", "<Gamepad>/dpad/left", "<Keyboard>/leftArrow");
        m_Menu_MenuOptionUp = Add(m_Menu, "MenuOptionUp", "<Gamepad>/dpad/up", "<Keyboard>/upArrow");
        m_Menu_MenuOptionDown = Add(m_Menu, "MenuOptionDown", "<Gamepad>/dpad/down", "<Keyboard>/downArrow");
        // Enter and buttonSouth are also bound to TapSwipe and MainTap. Enable turns on all three
        // maps, so one press triggers all three actions unless a map is disabled.
        m_Menu_MenuOptionSelect = Add(m_Menu, "MenuOptionSelect", "<Gamepad>/buttonSouth", "<Keyboard>/enter");
        // Slider moves are read as a Vector2 (only x is used): the stick, or A / D as (-1, 0) / (1, 0).
        m_Menu_MenuOptionSecondLeft = Add(m_Menu, "MenuOptionSecondLeft", "<Gamepad>/leftStick");
        // The composite has only a Left part, so A gives (-1, 0). Both SecondLeft and SecondRight
        // also read the whole left stick, so stick movement in either direction reaches both
        // actions.
        m_Menu_MenuOptionSecondLeft.AddCompositeBinding("2DVector").With("Left", "<Keyboard>/a");
        m_Menu_MenuOptionSecondRight = Add(m_Menu, "MenuOptionSecondRight", "<Gamepad>/leftStick");
        m_Menu_MenuOptionSecondRight.AddCompositeBinding("2DVector").With("Right", "<Keyboard>/d");
        m_Menu_MenuTabRight = Add(m_Menu, "MenuTabRight", "<Gamepad>/rightShoulder", "<Keyboard>/e");
        m_Menu_MenuTabLeft = Add(m_Menu, "MenuTabLeft", "<Gamepad>/leftShoulder", "<Keyboard>/q");
        m_Menu_StartButton = Add(m_Menu, "StartButton", "<Gamepad>/start", "<Keyboard>/escape");
        m_Menu_BackButton = Add(m_Menu, "BackButton", "<Gamepad>/buttonEast", "<Keyboard>/backspace");

        // These actions run only when Enable is called, because a new InputAction starts disabled.
        m_Gameplay_Throw = Add(m_Gameplay, "Throw", "<Gamepad>/buttonWest", "<Keyboard>/space");
        // WorldControllerSelection has the same stick, dpad and arrow bindings, so any arrow or
        // stick move feeds both actions.
        m_Gameplay_Move = Arrows(Add(m_Gameplay, "Move", "<Gamepad>/leftStick", "<Gamepad>/dpad"));
        m_Gameplay_TapSwipe = Add(m_Gameplay, "TapSwipe", "<Gamepad>/buttonSouth", "<Keyboard>/enter");
        m_Gameplay_WorldControllerSelection = Arrows(Add(m_Gameplay, "WorldControllerSelection", "<Gamepad>/leftStick", "<Gamepad>/dpad"));
        m_Gameplay_MainTap = Add(m_Gameplay, "MainTap", "<Gamepad>/buttonSouth", "<Keyboard>/enter");
        // WorldBack shares its buttonEast and Backspace bindings with the menu's BackButton.
        m_Gameplay_WorldBack = Add(m_Gameplay, "WorldBack", "<Gamepad>/buttonEast", "<Keyboard>/backspace");
        m_Gameplay_DreamButton = Add(m_Gameplay, "DreamButton", "<Gamepad>/buttonNorth", "<Keyboard>/tab");
        // The pointer press feeds this action and the MouseActive listener together.
        m_Gameplay_TouchWorld = Add(m_Gameplay, "TouchWorld", "<Pointer>/press");

        // These fire on any keyboard key, any pointer press and any gamepad control respectively.
        m_Listeners_KeyboardActive = Add(m_Listeners, "KeyboardActive", "<Keyboard>/anyKey");
        m_Listeners_MouseActive = Add(m_Listeners, "MouseActive", "<Pointer>/press");
        m_Listeners_GamePad = Add(m_Listeners, "GamePad", "<Gamepad>/*");
    }

    /// <summary>
    /// The action is added to the given map's list so that SetEnabled reaches it, and it is
    /// returned so the caller can store it in its field.
    /// </summary>
    private static InputAction Add(List<InputAction> map, string name, params string[] bindings)
    {
        var action = new InputAction(name);
        foreach (var binding in bindings) action.AddBinding(binding);
        map.Add(action);
        return action;
    }

    // The arrow keys as a 2D vector, like the stick.
    private static InputAction Arrows(InputAction action)
    {
        // The four parts make each arrow key a unit vector: up gives (0, 1), and left together
        // with up gives (-1, 1) before any processing.
        action.AddCompositeBinding("2DVector").With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
        return action;
    }

    private static void SetEnabled(List<InputAction> map, bool on)
    {
        // This acts on each action one by one, so a map with no actions does nothing.
        foreach (var action in map) { if (on) action.Enable(); else action.Disable(); }
    }

    /// <summary>
    /// Each map property builds a fresh struct, and the struct forwards to SetEnabled on the
    /// wrapper's list.
    /// </summary>
    public void Enable() { Menu.Enable(); Gameplay.Enable(); Listeners.Enable(); }
    public void Disable() { Menu.Disable(); Gameplay.Disable(); Listeners.Disable(); }

    /// <summary>
    /// A new struct is made on every read; it holds only the wrapper, so every copy sees the same
    /// actions.
    /// </summary>
    public MenuActions Menu => new MenuActions(this);
    public GameplayActions Gameplay => new GameplayActions(this);
    public ListenersActions Listeners => new ListenersActions(this);

    public struct MenuActions
    {
        private readonly ControllerInput m_Wrapper;
        public MenuActions(ControllerInput wrapper) { m_Wrapper = wrapper; }
        public InputAction MenuOptionRight => m_Wrapper.m_Menu_MenuOptionRight;
        public InputAction MenuOptionLeft => m_Wrapper.m_Menu_MenuOptionLeft;
        public InputAction MenuOptionUp => m_Wrapper.m_Menu_MenuOptionUp;
        public InputAction MenuOptionDown => m_Wrapper.m_Menu_MenuOptionDown;
        public InputAction MenuOptionSelect => m_Wrapper.m_Menu_MenuOptionSelect;
        public InputAction MenuOptionSecondLeft => m_Wrapper.m_Menu_MenuOptionSecondLeft;
        public InputAction MenuOptionSecondRight => m_Wrapper.m_Menu_MenuOptionSecondRight;
        public InputAction MenuTabRight => m_Wrapper.m_Menu_MenuTabRight;
        public InputAction MenuTabLeft => m_Wrapper.m_Menu_MenuTabLeft;
        public InputAction StartButton => m_Wrapper.m_Menu_StartButton;
        public InputAction BackButton => m_Wrapper.m_Menu_BackButton;
        public void Enable() => SetEnabled(m_Wrapper.m_Menu, true);
        public void Disable() => SetEnabled(m_Wrapper.m_Menu, false);
    }

    public struct GameplayActions
    {
        private readonly ControllerInput m_Wrapper;
        public GameplayActions(ControllerInput wrapper) { m_Wrapper = wrapper; }
        public InputAction Throw => m_Wrapper.m_Gameplay_Throw;
        public InputAction Move => m_Wrapper.m_Gameplay_Move;
        public InputAction TapSwipe => m_Wrapper.m_Gameplay_TapSwipe;
        public InputAction WorldControllerSelection => m_Wrapper.m_Gameplay_WorldControllerSelection;
        public InputAction MainTap => m_Wrapper.m_Gameplay_MainTap;
        public InputAction WorldBack => m_Wrapper.m_Gameplay_WorldBack;
        public InputAction DreamButton => m_Wrapper.m_Gameplay_DreamButton;
        public InputAction TouchWorld => m_Wrapper.m_Gameplay_TouchWorld;
        public void Enable() => SetEnabled(m_Wrapper.m_Gameplay, true);
        public void Disable() => SetEnabled(m_Wrapper.m_Gameplay, false);
    }

    public struct ListenersActions
    {
        private readonly ControllerInput m_Wrapper;
        public ListenersActions(ControllerInput wrapper) { m_Wrapper = wrapper; }
        public InputAction KeyboardActive => m_Wrapper.m_Listeners_KeyboardActive;
        public InputAction MouseActive => m_Wrapper.m_Listeners_MouseActive;
        public InputAction GamePad => m_Wrapper.m_Listeners_GamePad;
        public void Enable() => SetEnabled(m_Wrapper.m_Listeners, true);
        public void Disable() => SetEnabled(m_Wrapper.m_Listeners, false);
    }
}
