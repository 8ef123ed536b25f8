// Stand-in for Unity's input, events, pointer and physics (not Unity): answers what the host queued for the frame.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Layout = 8,
        repaint = 7,
    }

    /// <summary>The GUI event of the current OnGUI call: KeyDown for a queued key or typed character, else Repaint.</summary>
    public sealed class Event
    {
        private static Event _current = new Event(EventType.Repaint);

        internal Event(EventType type) { this.type = type; }

        public static Event current { get { return _current; } set { _current = value ?? new Event(EventType.Repaint); } }

        public EventType type;
        public KeyCode keyCode;
        public char character;

        public EventType rawType { get { return type; } }

        /// <summary>The pointer in GUI coordinates (y down) of the current group.</summary>
        public Vector2 mousePosition
        {
            get
            {
                Vector3 m = Input.mousePosition;
                return new Vector2(m.x, Screen.height - m.y) - Gui.offset;
            }
        }
    }

    public sealed class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyOf(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyOf(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyOf(name)); }

        public static bool anyKey { get { return Engine.keysHeld.Count > 0 || Engine.mouseHeld || Engine.mouseDown; } }
        public static bool anyKeyDown { get { return Engine.keysDown.Count > 0 || Engine.mouseDown; } }
        public static string inputString { get { return Engine.inputString; } }

        /// <summary>Horizontal/Vertical from the arrow (or WASD) keys held; every other axis is 0.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
                return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
            if (axisName == "Vertical")
                return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
            return 0f;
        }

        public static bool GetMouseButton(int button) { return button == 0 && (Engine.mouseHeld || Engine.mouseDown); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }

        /// <summary>The pointer in screen pixels (y up): the pointer target's hit point as the main camera sees it, else the screen centre.</summary>
        public static Vector3 mousePosition
        {
            get
            {
                Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
                Camera cam = Camera.main;
                if (Engine.pointerTarget == null || cam == null) return centre;
                Vector3 s = cam.WorldToScreenPoint(PointerWorldPoint());
                if (s.z <= 0f || s.x < 2f || s.y < 2f || s.x > Screen.width - 3 || s.y > Screen.height - 3) return centre;
                return new Vector3(s.x, s.y, 0f);
            }
        }

        /// <summary>The point under the pointer: the target's bounds at texture coordinate (u, v) on its top face (x/z plane).</summary>
        internal static Vector3 PointerWorldPoint()
        {
            GameObject t = Engine.pointerTarget;
            Bounds b = t.collider != null ? t.collider.bounds : t.renderer != null ? t.renderer.bounds : new Bounds(t.transform.position, Vector3.zero);
            return new Vector3(b.min.x + Engine.pointerUV.x * b.size.x, b.max.y, b.min.z + Engine.pointerUV.y * b.size.z);
        }

        /// <summary>The object the pointer's ray meets first, as Unity's OnMouseDown: a collider whose top stands above the point (the highest), else the pointer target.</summary>
        internal static GameObject ObjectUnderPointer()
        {
            GameObject hit = Engine.pointerTarget;
            if (hit == null) return null;
            Vector3 p = PointerWorldPoint();
            foreach (GameObject go in Engine.GameObjects)
            {
                Collider c = go.activeInHierarchy ? go.collider : null;
                if (c == null) continue;
                Bounds b = c.bounds;
                if (b.max.y > p.y && p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z) { hit = go; p.y = b.max.y; }
            }
            return hit;
        }

        internal static char CharacterOf(KeyCode key)
        {
            if (key >= KeyCode.A && key <= KeyCode.Z) return (char)key;
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return (char)key;
            if (key == KeyCode.Space) return ' ';
            if (key == KeyCode.Return || key == KeyCode.KeypadEnter) return '\n';
            return '\0';
        }

        internal static KeyCode KeyOf(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "space": return KeyCode.Space;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            KeyCode k;
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }
    }

    public class Collider : Component
    {
        /// <summary>World box: the object's position and scale (a unit cube).</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        /// <summary>
        /// Hits when the pointer is over this collider: it is the pointer target (texture coordinate as the host gave it),
        /// or the target's hit point lies within this collider's x/z extent (texture coordinate of that point here).
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            GameObject target = Engine.pointerTarget;
            if (target == null || destroyed || gameObject == null || !gameObject.activeInHierarchy) return false;
            Vector3 p = Input.PointerWorldPoint();
            Bounds b = bounds;
            Vector2 uv;
            if (target == gameObject)
            {
                uv = Engine.pointerUV;
            }
            else
            {
                if (p.x < b.min.x || p.x > b.max.x || p.z < b.min.z || p.z > b.max.z) return false;
                uv = new Vector2(b.size.x > 0f ? (p.x - b.min.x) / b.size.x : 0.5f, b.size.z > 0f ? (p.z - b.min.z) / b.size.z : 0.5f);
                p = new Vector3(p.x, b.max.y, p.z);
            }
            float d = (p - ray.origin).magnitude;
            if (d > distance) return false;
            hitInfo = new RaycastHit(p, uv);
            return true;
        }
    }

    public sealed class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public sealed class Rigidbody : Component
    {
        public float mass = 1f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>Inert: nothing is simulated.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
    }
}
