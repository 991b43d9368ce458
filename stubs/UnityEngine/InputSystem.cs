// Stand-in for Unity's Input System package (com.unity.inputsystem): Keyboard, Mouse/Pointer and Gamepad devices
// whose control states the host's console player sets (ButtonControl.SetPressed, Vector2Control.SetValue,
// InputSystem.AddDevice/RemoveDevice), and InputActions bound by path ("<Gamepad>/buttonSouth", "<Keyboard>/enter",
// "<Pointer>/position", "<Gamepad>/*", 2DVector composites) that raise started/performed/canceled on changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange { Added, Removed }

    public class InputControl
    {
        readonly List<InputControl> children = new List<InputControl>();
        public string name { get; }
        internal InputControl parent { get; private set; }
        public InputDevice device => this as InputDevice ?? parent?.device;
        internal InputControl(string name) { this.name = name; }

        // Path below the device, e.g. "dpad/up".
        internal string localPath => parent == null || parent is InputDevice ? name : parent.localPath + "/" + name;
        internal virtual object value => null;
        internal virtual float magnitude => 0;

        internal T Add<T>(T child) where T : InputControl { child.parent = this; children.Add(child); return child; }
        internal IEnumerable<InputControl> All() => children.SelectMany(c => c.All().Prepend(c));

        /// <summary>Child control by path below this one, e.g. device["dpad/up"]; throws when missing.</summary>
        public InputControl this[string path] => TryGetChildControl(path) ?? throw new KeyNotFoundException($"No control '{path}' on '{name}'");

        public InputControl TryGetChildControl(string path)
        {
            InputControl c = this;
            foreach (var part in path.Split('/'))
                if ((c = c.children.Find(x => string.Equals(x.name, part, StringComparison.OrdinalIgnoreCase))) == null) return null;
            return c;
        }

        internal virtual void ResetState() { foreach (var c in children) c.ResetState(); }
        internal void Changed() { InputSystem.ControlChanged(this); parent?.ChildChanged(this); }
        internal virtual void ChildChanged(InputControl child) { }
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        internal InputControl(string name) : base(name) { }
        public abstract TValue ReadValue();
        internal override object value => ReadValue();
    }

    public class InputDevice : InputControl
    {
        internal InputDevice(string name) : base(name) { }
    }

    public class Keyboard : InputDevice
    {
        const string Keys = "space enter escape tab backspace delete upArrow downArrow leftArrow rightArrow leftShift rightShift leftCtrl rightCtrl leftAlt rightAlt numpadEnter";
        /// <summary>
        /// Keyboard.current and Mouse.current are never null in this stub, and InputSystem.devices
        /// always lists both; in Unity they stay null until such a device is connected.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();
        public AnyKeyControl anyKey { get; }

        /// <summary>
        /// Only the keys in Keys, the letters a to z and digit0 to digit9 exist here. Unity's
        /// Keyboard has many more (function keys, punctuation, numpad digits), and asking for one
        /// of those through the indexer throws here.
        /// </summary>
        Keyboard() : base("Keyboard")
        {
            anyKey = Add(new AnyKeyControl());
            var names = Keys.Split(' ').Concat(Enumerable.Range('a', 26).Select(c => ((char)c).ToString())).Concat(Enumerable.Range(0, 10).Select(d => "digit" + d));
            foreach (var n in names) Add(new ButtonControl(n));
        }

        // anyKey is pressed while any key is.
        internal override void ChildChanged(InputControl child)
        {
            if (child != anyKey) anyKey.SetPressed(All().Any(c => c != anyKey && c.magnitude > 0));
        }
    }

    public class Pointer : InputDevice
    {
        public static Pointer current => Mouse.current;
        public ButtonControl press { get; }
        public Vector2Control position { get; }
        internal Pointer(string name) : base(name) { press = Add(new ButtonControl("press")); position = Add(new Vector2Control("position")); }
    }

    public class Mouse : Pointer
    {
        public static new Mouse current { get; } = new Mouse();
        Mouse() : base("Mouse") { }
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }
        public ButtonControl aButton => (ButtonControl)this["buttonSouth"];

        /// <summary>A gamepad with the given device name (ControllerIcons matches "switch", "joycon", "xbox" in it); connect it with InputSystem.AddDevice.</summary>
        public Gamepad(string name = "Gamepad") : base(name)
        {
            // Unlike Unity's Gamepad, there is no rightStick, no triggers and no stick buttons
            // here: only these eight buttons, leftStick and dpad.
            foreach (var n in new[] { "buttonSouth", "buttonEast", "buttonNorth", "buttonWest", "start", "select", "leftShoulder", "rightShoulder" })
                Add(new ButtonControl(n));
            Add(new Vector2Control("leftStick"));
            Add(new DpadControl());
        }
    }

    public static class InputSystem
    {
        static readonly List<InputDevice> added = new List<InputDevice>();
        static readonly List<InputAction> enabledActions = new List<InputAction>();

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>Connected devices: the keyboard and mouse always, then added devices in order.</summary>
        public static IReadOnlyList<InputDevice> devices => new InputDevice[] { Keyboard.current, Mouse.current }.Concat(added).ToList();

        /// <summary>Connects a device (a new Gamepad becomes Gamepad.current) and raises onDeviceChange Added.</summary>
        public static void AddDevice(InputDevice device)
        {
            if (devices.Contains(device)) return;
            added.Add(device);
            if (device is Gamepad pad) Gamepad.current = pad;
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
        }

        /// <summary>Releases the device's controls (cancelling actions in progress), disconnects it and raises onDeviceChange Removed.</summary>
        public static void RemoveDevice(InputDevice device)
        {
            if (!added.Contains(device)) return;
            device.ResetState();
            added.Remove(device);
            if (Gamepad.current == device) Gamepad.current = (Gamepad)added.LastOrDefault(d => d is Gamepad);
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }

        /// <summary>First control of a connected device matching a path such as "&lt;Gamepad&gt;/dpad/up"; null when none.</summary>
        public static InputControl FindControl(string path)
        {
            int i = path.IndexOf('/');
            if (i < 0) return null;
            foreach (var d in devices)
                if (IsLayout(d, path.Substring(0, i)) && d.TryGetChildControl(path.Substring(i + 1)) is InputControl c) return c;
            return null;
        }

        static bool IsLayout(InputDevice d, string layout)
        {
            layout = layout.Trim('<', '>');
            for (var t = d.GetType(); t != typeof(InputControl); t = t.BaseType)
                if (string.Equals(t.Name, layout, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        // "<Layout>/path/below/device", or "<Layout>/*" for any control directly on the device.
        internal static bool Matches(string path, InputControl c)
        {
            int i = path.IndexOf('/');
            if (i < 0 || c.device == null || c == c.device || !IsLayout(c.device, path.Substring(0, i))) return false;
            string rest = path.Substring(i + 1);
            return rest == "*" ? c.parent == c.device : string.Equals(rest, c.localPath, StringComparison.OrdinalIgnoreCase);
        }

        internal static void SetEnabled(InputAction action, bool on)
        {
            enabledActions.Remove(action);
            if (on) enabledActions.Add(action);
        }

        internal static void ControlChanged(InputControl c)
        {
            if (c.device == null || !devices.Contains(c.device)) return;
            foreach (var a in enabledActions.ToArray())
                if (a.enabled) a.ControlChanged(c);
        }
    }

    public static class InputActionSetupExtensions
    {
        public static void AddBinding(this InputAction action, string path) => action.paths.Add(path);

        /// <summary>Only "2DVector" (or "Dpad") composites, with parts Up/Down/Left/Right.</summary>
        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite)
        {
            // Unity also offers other composites, such as 1DAxis and modifier composites; any of
            // those throws ArgumentException in this stub.
            if (!string.Equals(composite, "2DVector", StringComparison.OrdinalIgnoreCase) && !string.Equals(composite, "Dpad", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Unsupported composite " + composite);
            var c = new InputAction.Composite();
            action.composites.Add(c);
            return new CompositeSyntax(c);
        }

        public struct CompositeSyntax
        {
            readonly InputAction.Composite composite;
            internal CompositeSyntax(InputAction.Composite c) { composite = c; }
            public CompositeSyntax With(string name, string binding) { composite.parts.Add((name.ToLowerInvariant(), binding)); return this; }
        }
    }

    public class InputAction
    {
        internal readonly List<string> paths = new List<string>();
        internal readonly List<Composite> composites = new List<Composite>();
        InputControl active; // the control driving the action while it is in progress, null while waiting

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;

        /// <summary>
        /// The second parameter here is the binding path. Unity's constructor takes the action type
        /// second and the binding third, and this stub has no action types, interactions or
        /// processors.
        /// </summary>
        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            if (binding != null) paths.Add(binding);
        }

        /// <summary>
        /// In Unity a Value action checks on enabling whether a bound control is already actuated.
        /// Here nothing fires until a bound control next changes.
        /// </summary>
        public void Enable() { enabled = true; InputSystem.SetEnabled(this, true); }

        /// <summary>Disables the action; an action in progress is canceled, as Unity does.</summary>
        public void Disable()
        {
            enabled = false;
            InputSystem.SetEnabled(this, false);
            if (active == null) return;
            var c = active;
            active = null;
            canceled?.Invoke(new CallbackContext(c, true));
        }

        internal void ControlChanged(InputControl c)
        {
            if (paths.Exists(p => InputSystem.Matches(p, c))) Feed(c);
            foreach (var comp in composites)
                if (comp.parts.Exists(p => InputSystem.Matches(p.path, c)) && comp.Update()) Feed(comp);
        }

        // Button: started+performed on press, canceled on release. Value: started on leaving zero, performed on each change, canceled back at zero.
        void Feed(InputControl c)
        {
            if (c.magnitude > 0)
            {
                // Unity's Value actions switch to whichever bound control has the greatest
                // magnitude. Here the first control to leave zero drives the action until it
                // returns to zero; another actuated control then takes over without a new started.
                if (active == null)
                {
                    active = c;
                    started?.Invoke(new CallbackContext(c, false));
                    if (active == c) performed?.Invoke(new CallbackContext(c, false));
                }
                else if (c == active && !(c is ButtonControl)) performed?.Invoke(new CallbackContext(c, false));
            }
            else if (c == active)
            {
                active = Bound().FirstOrDefault(x => x != c && x.magnitude > 0);
                if (active == null) canceled?.Invoke(new CallbackContext(c, true));
            }
        }

        IEnumerable<InputControl> Bound() =>
            InputSystem.devices.SelectMany(d => d.All()).Where(c => paths.Exists(p => InputSystem.Matches(p, c))).Concat(composites);

        internal class Composite : Vector2Control
        {
            internal readonly List<(string part, string path)> parts = new List<(string, string)>();
            internal Composite() : base("2DVector") { }

            float Part(string part) => parts.Any(p => p.part == part && InputSystem.FindControl(p.path)?.magnitude > 0) ? 1 : 0;

            // Recomputes the value from the parts; true when it changed.
            internal bool Update()
            {
                float x = Part("right") - Part("left"), y = Part("up") - Part("down"), s = x != 0 && y != 0 ? 0.70710678f : 1;
                var old = ReadValue();
                SetValue(new Vector2(x * s, y * s));
                return old.x != x * s || old.y != y * s;
            }
        }

        public struct CallbackContext
        {
            readonly InputControl control;
            readonly bool zero;
            internal CallbackContext(InputControl control, bool zero) { this.control = control; this.zero = zero; }

            /// <summary>The bound control's value: float for a button (1/0), Vector2 for sticks, dpad, position and composites; default when canceled.</summary>
            public TValue ReadValue<TValue>() where TValue : struct
            {
                if (zero || control == null) return default;
                if (control.value is TValue v) return v;
                throw new InvalidOperationException($"Cannot read value of type {typeof(TValue).Name} from control '{control.name}' of type {control.value?.GetType().Name}");
            }
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal AxisControl(string name) : base(name) { }
        /// <summary>
        /// Always 0 in this stub, where only ButtonControl overrides it; in Unity an AxisControl
        /// reads its value from the device state.
        /// </summary>
        public override float ReadValue() => 0;
    }

    public class ButtonControl : AxisControl
    {
        bool pressed;
        internal ButtonControl(string name) : base(name) { }
        public bool isPressed => pressed;
        public override float ReadValue() => pressed ? 1 : 0;
        internal override float magnitude => ReadValue();

        /// <summary>Stand-in only: sets the button's state; a change reaches the enabled actions bound to it.</summary>
        public void SetPressed(bool value)
        {
            if (pressed == value) return;
            pressed = value;
            Changed();
        }

        internal override void ResetState() => SetPressed(false);
    }

    public class AnyKeyControl : ButtonControl
    {
        internal AnyKeyControl() : base("anyKey") { }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        Vector2 v;
        internal Vector2Control(string name) : base(name) { }
        public override Vector2 ReadValue() => v;
        internal override float magnitude => (float)Math.Sqrt(v.x * v.x + v.y * v.y);

        /// <summary>Stand-in only: sets the value (stick, pointer position); a change reaches the enabled actions bound to it.</summary>
        public void SetValue(Vector2 value)
        {
            if (value.x == v.x && value.y == v.y) return;
            v = value;
            Changed();
        }

        internal override void ResetState() { base.ResetState(); SetValue(default); }
    }

    /// <summary>The gamepad's dpad: a Vector2 made from its up/down/left/right buttons.</summary>
    public class DpadControl : Vector2Control
    {
        internal DpadControl() : base("dpad") { foreach (var n in new[] { "up", "down", "left", "right" }) Add(new ButtonControl(n)); }
        float B(string n) => this[n].magnitude;
        internal override void ChildChanged(InputControl child) => SetValue(new Vector2(B("right") - B("left"), B("up") - B("down")));
    }
}

namespace UnityEngine.InputSystem.XInput
{
    public class XInputController : Gamepad
    {
        public XInputController(string name = "XInputController") : base(name) { }
    }
}

namespace UnityEngine.InputSystem.DualShock
{
    public class DualShockGamepad : Gamepad
    {
        public DualShockGamepad(string name = "DualShockGamepad") : base(name) { }
    }
}

namespace UnityEngine.InputSystem.LowLevel
{
    // Imported by src/ (WorldControllerSelection.cs) but nothing in it is used; a type keeps the namespace visible.
    internal static class LowLevelNamespace { }
}
