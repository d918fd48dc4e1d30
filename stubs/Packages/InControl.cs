// Working replacement for InControl, written from the game's calls: action sets with key, mouse and
// gamepad bindings, one- and two-axis actions, updated once a frame before scripts' Update by the
// InControlManager object the scene holds; a gamepad whose controls the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace InControl
{
    /// <summary>
    /// Only these keys exist here. InControl's Key enum also has the function keys and others,
    /// which this stub cannot bind.
    /// </summary>
    public enum Key
    {
        None, Shift, Alt, Command, Control, Escape, Space, Return, Tab, Backspace, Plus, Minus, PadPlus, PadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Key0, Key1, Key2, Key3, Key4, Key5, Key6, Key7, Key8, Key9
    }
    public enum Mouse { None, LeftButton, RightButton, MiddleButton, NegativeX, PositiveX, NegativeY, PositiveY, PositiveScrollWheel, NegativeScrollWheel }
    public enum InputControlType
    {
        None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight, LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4, Start, Select, Back, Pause, Options, Menu, TouchPadButton, Home, Share
    }

    /// <summary>The active gamepad; the host sets its controls.</summary>
    public class InputDevice
    {
        readonly Dictionary<InputControlType, float> controls = new Dictionary<InputControlType, float>();
        public string Name = "Gamepad";
        /// <summary>(host) Sets a control's value (0..1).</summary>
        public void SetControl(InputControlType c, float v) => controls[c] = v;
        public float GetControl(InputControlType c) => controls.TryGetValue(c, out float v) ? v : 0f;
        internal void Clear() => controls.Clear();
    }

    public static class InputManager
    {
        public static readonly InputDevice ActiveDevice = new InputDevice();
        internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
        static bool hooked;
        internal static void Track(PlayerActionSet s)
        {
            if (!hooked) { hooked = true; Engine.resets.Add(() => { sets.Clear(); ActiveDevice.Clear(); }); }
            sets.Add(s);
        }
        internal static void UpdateAll() { foreach (var s in sets.ToArray()) s.Update(); }
    }

    /// <summary>The manager object of the scene: updates every action set before scripts' Update.</summary>
    public class InControlManager : MonoBehaviour
    {
        readonly Action tick = InputManager.UpdateAll;
        void OnEnable() { if (!Engine.earlyUpdate.Contains(tick)) Engine.earlyUpdate.Add(tick); }
        void OnDisable() => Engine.earlyUpdate.Remove(tick);
    }

    public abstract class BindingSource
    {
        internal abstract float Read();
        /// <summary>A press that started this frame (a key tapped again between two frames counts).</summary>
        internal virtual bool Down() => false;
    }
    public class KeyBindingSource : BindingSource
    {
        public readonly Key key;
        public KeyBindingSource(Key key) { this.key = key; }
        internal static IEnumerable<KeyCode> Codes(Key k)
        {
            switch (k)
            {
                case Key.Shift: return new[] { KeyCode.LeftShift, KeyCode.RightShift };
                case Key.Alt: return new[] { KeyCode.LeftAlt, KeyCode.RightAlt };
                case Key.Control: case Key.Command: return new[] { KeyCode.LeftControl, KeyCode.RightControl };
                case Key.Escape: return new[] { KeyCode.Escape };
                case Key.Space: return new[] { KeyCode.Space };
                case Key.Return: return new[] { KeyCode.Return, KeyCode.KeypadEnter };
                case Key.Tab: return new[] { KeyCode.Tab };
                case Key.Backspace: return new[] { KeyCode.Backspace };
                case Key.Plus: return new[] { KeyCode.Plus, KeyCode.Equals };
                case Key.Minus: return new[] { KeyCode.Minus };
                case Key.PadPlus: return new[] { KeyCode.KeypadPlus };
                case Key.PadMinus: return new[] { KeyCode.KeypadMinus };
                case Key.UpArrow: return new[] { KeyCode.UpArrow };
                case Key.DownArrow: return new[] { KeyCode.DownArrow };
                case Key.LeftArrow: return new[] { KeyCode.LeftArrow };
                case Key.RightArrow: return new[] { KeyCode.RightArrow };
            }
            if (k >= Key.A && k <= Key.Z) return new[] { KeyCode.A + (k - Key.A) };
            if (k >= Key.Key0 && k <= Key.Key9) return new[] { KeyCode.Alpha0 + (k - Key.Key0) };
            return new KeyCode[0];
        }
        internal override float Read() => Codes(key).Any(Input.GetKey) ? 1f : 0f;
        internal override bool Down() => Codes(key).Any(Input.GetKeyDown);
    }
    public class MouseBindingSource : BindingSource
    {
        public readonly Mouse control;
        public static float ScaleX = 1f, ScaleY = 1f;
        public MouseBindingSource(Mouse control) { this.control = control; }
        internal override bool Down() => control >= Mouse.LeftButton && control <= Mouse.MiddleButton && Input.GetMouseButtonDown(control - Mouse.LeftButton);
        internal override float Read()
        {
            switch (control)
            {
                case Mouse.LeftButton: return Input.GetMouseButton(0) ? 1 : 0;
                case Mouse.RightButton: return Input.GetMouseButton(1) ? 1 : 0;
                case Mouse.MiddleButton: return Input.GetMouseButton(2) ? 1 : 0;
                case Mouse.PositiveX: return Mathf.Max(0, Input.GetAxis("Mouse X")) * ScaleX;
                case Mouse.NegativeX: return Mathf.Max(0, -Input.GetAxis("Mouse X")) * ScaleX;
                case Mouse.PositiveY: return Mathf.Max(0, Input.GetAxis("Mouse Y")) * ScaleY;
                case Mouse.NegativeY: return Mathf.Max(0, -Input.GetAxis("Mouse Y")) * ScaleY;
                case Mouse.PositiveScrollWheel: return Mathf.Max(0, Input.GetAxis("Mouse ScrollWheel"));
                case Mouse.NegativeScrollWheel: return Mathf.Max(0, -Input.GetAxis("Mouse ScrollWheel"));
            }
            return 0;
        }
    }
    public class DeviceBindingSource : BindingSource
    {
        public readonly InputControlType control;
        public DeviceBindingSource(InputControlType control) { this.control = control; }
        internal override float Read() => InputManager.ActiveDevice.GetControl(control);
    }

    /// <summary>Shared state of actions: value this frame and last; any non-zero value is pressed.</summary>
    public abstract class OneAxisInputControl
    {
        float last;
        internal float current, raw;
        public float Value => current;
        public float RawValue => raw;
        public bool IsPressed => current != 0f;
        public bool WasPressed => IsPressed && last == 0f;
        public bool WasReleased => !IsPressed && last != 0f;
        internal void Commit(float v, float r, bool fresh = false) { last = fresh ? 0f : current; current = v; raw = r; }
        public static implicit operator bool(OneAxisInputControl c) => c.IsPressed;
        public static implicit operator float(OneAxisInputControl c) => c.Value;
    }

    public class PlayerAction : OneAxisInputControl
    {
        public readonly string Name;
        public readonly PlayerActionSet Owner;
        readonly List<BindingSource> bindings = new List<BindingSource>();
        public IReadOnlyList<BindingSource> Bindings => bindings;
        internal PlayerAction(string name, PlayerActionSet owner) { Name = name; Owner = owner; }
        public void AddDefaultBinding(Key key) => bindings.Add(new KeyBindingSource(key));
        public void AddDefaultBinding(params Key[] keys) { foreach (var k in keys) AddDefaultBinding(k); }
        public void AddDefaultBinding(Mouse control) => bindings.Add(new MouseBindingSource(control));
        public void AddDefaultBinding(InputControlType control) => bindings.Add(new DeviceBindingSource(control));
        public void AddDefaultBinding(BindingSource b) => bindings.Add(b);
        internal float Read() { float v = 0; foreach (var b in bindings) v = Mathf.Max(v, b.Read()); return v; }
        internal bool Down() => bindings.Any(b => b.Down());
    }

    /// <summary>Value = positive - negative.</summary>
    public class PlayerOneAxisAction : OneAxisInputControl
    {
        internal readonly PlayerAction negative, positive;
        internal PlayerOneAxisAction(PlayerAction negative, PlayerAction positive) { this.negative = negative; this.positive = positive; }
        internal void Update() { float v = positive.Value - negative.Value; Commit(v, positive.RawValue - negative.RawValue); }
    }

    public class PlayerTwoAxisAction
    {
        internal readonly PlayerAction left, right, down, up;
        public float X { get; private set; }
        public float Y { get; private set; }
        public Vector2 Value => new Vector2(X, Y);
        public bool IsPressed => X != 0 || Y != 0;
        internal PlayerTwoAxisAction(PlayerAction l, PlayerAction r, PlayerAction d, PlayerAction u) { left = l; right = r; down = d; up = u; }
        internal void Update() { X = right.Value - left.Value; Y = up.Value - down.Value; }
        public static implicit operator Vector2(PlayerTwoAxisAction a) => a.Value;
    }

    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();
        readonly List<PlayerOneAxisAction> oneAxis = new List<PlayerOneAxisAction>();
        readonly List<PlayerTwoAxisAction> twoAxis = new List<PlayerTwoAxisAction>();
        public bool Enabled = true;
        public IReadOnlyList<PlayerAction> Actions => actions;
        protected PlayerActionSet() { InputManager.Track(this); }
        protected PlayerAction CreatePlayerAction(string name) { var a = new PlayerAction(name, this); actions.Add(a); return a; }
        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negative, PlayerAction positive) { var a = new PlayerOneAxisAction(negative, positive); oneAxis.Add(a); return a; }
        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction left, PlayerAction right, PlayerAction down, PlayerAction up) { var a = new PlayerTwoAxisAction(left, right, down, up); twoAxis.Add(a); return a; }
        internal void Update()
        {
            foreach (var a in actions) { float v = Enabled ? a.Read() : 0; a.Commit(v, v, Enabled && a.Down()); }
            foreach (var a in oneAxis) a.Update();
            foreach (var a in twoAxis) a.Update();
        }
        public void Destroy() => InputManager.sets.Remove(this);
    }

    /// <summary>The UI input module the menus read: which actions submit, cancel and move.</summary>
    public class InControlInputModule : BaseInputModule
    {
        /// <summary>
        /// These actions are only held here, and nothing in this class reads them, so no selection
        /// moves and nothing is submitted or cancelled. InControl's module drives UI navigation
        /// from these actions.
        /// </summary>
        public PlayerAction SubmitAction, CancelAction;
        public PlayerTwoAxisAction MoveAction;
    }
}
