// Stand-in for Unity's immediate GUI (not Unity): draws nothing, records each control, answers the host's clicks and typing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>One control drawn by OnGUI in a Repaint pass.</summary>
    public sealed class GuiControl
    {
        /// <summary>Label, Button, RepeatButton, Toggle, TextField, TextArea, Slider, Window, Box or Texture.</summary>
        public string Kind;
        public string Text;
        /// <summary>Name of the image shown (a texture's name), or null.</summary>
        public string Image;
        /// <summary>Name of the style drawn with, or null.</summary>
        public string Style;
        /// <summary>GUI.enabled when drawn.</summary>
        public bool Enabled;
        /// <summary>Toggle "on"/"off", a field's text, a slider's value; else null.</summary>
        public string Value;
        /// <summary>Screen rectangle (pixels, y down).</summary>
        public Rect Rect;
        /// <summary>Title of the window it is drawn in, or null.</summary>
        public string Window;
        /// <summary>Class of the behaviour whose OnGUI drew it.</summary>
        public string Owner;

        /// <summary>What a click names: the text (or the caption), or for a control without text its image or style name.</summary>
        public bool Matches(string name)
        {
            if (Text == name || Caption == name) return true;
            return string.IsNullOrEmpty(Text) && name.Length > 0 && (Image == name || Style == name);
        }

        /// <summary>The text, else [image], else &lt;style&gt;.</summary>
        public string Caption
        {
            get
            {
                if (!string.IsNullOrEmpty(Text)) return Text;
                if (!string.IsNullOrEmpty(Image)) return "[" + Image + "]";
                if (!string.IsNullOrEmpty(Style)) return "<" + Style + ">";
                return "";
            }
        }

        public override string ToString()
        {
            return Kind + " " + Caption + (Value != null ? " = " + Value : "") + (Enabled ? "" : " (disabled)");
        }
    }

    /// <summary>The GUI's per-call state and the recording of controls.</summary>
    internal static class Gui
    {
        internal static List<GuiControl> lastControls = new List<GuiControl>();
        private static List<GuiControl> _controls = new List<GuiControl>();
        private static bool _repaint;
        private static string _click;
        private static int _clickSkip;
        private static string _text;
        private static bool _backspace;
        private static Dictionary<int, float> _slides;
        private static int _sliderIndex;
        private static int _fieldIndex;
        /// <summary>The text field with keyboard focus (its index among the fields drawn), set by clicking it as in Unity; -1: typing goes to the first field.</summary>
        internal static int focusedField = -1;
        internal static bool clickConsumed, textConsumed;
        private static string _owner;
        private static string _window;

        internal static Vector2 offset;
        private static readonly Stack<Vector2> _offsets = new Stack<Vector2>();
        private static readonly Stack<LayoutGroup> _layout = new Stack<LayoutGroup>();
        private static readonly Stack<int> _layoutMarks = new Stack<int>();
        internal static Rect lastRect;

        internal static GUISkin defaultSkin;
        internal static GUISkin skin;
        internal static Texture2D blankBackground;

        private sealed class LayoutGroup
        {
            public Rect Rect;
            public bool Horizontal;
            public float Cursor;
            public float Extent;
        }

        internal static void Reset()
        {
            lastControls = new List<GuiControl>();
            _controls = new List<GuiControl>();
            clickConsumed = textConsumed = false;
            focusedField = -1;
            GUI.depth = 0;
            skin = null;
            defaultSkin = null;
        }

        internal static void BeginPass(bool repaint, string click, string text, Dictionary<int, float> slides, bool backspace)
        {
            _repaint = repaint;
            _click = click;
            _clickSkip = 0;
            int k, hash = click == null ? -1 : click.LastIndexOf('#');
            if (hash > 0 && int.TryParse(click.Substring(hash + 1), out k) && k > 0) { _click = click.Substring(0, hash); _clickSkip = k - 1; }
            _text = text;
            _slides = slides;
            _backspace = backspace && repaint;
            _sliderIndex = 0;
            _fieldIndex = 0;
            clickConsumed = textConsumed = false;
            _controls = new List<GuiControl>();
        }

        internal static void EndPass()
        {
            if (_repaint) lastControls = _controls;
        }

        /// <summary>Unity resets the GUI state before each OnGUI call.</summary>
        internal static void BeginCall(Event e, MonoBehaviour owner)
        {
            Event.current = e;
            _owner = owner.GetType().Name;
            _window = null;
            offset = Vector2.zero;
            _offsets.Clear();
            _layout.Clear();
            _layoutMarks.Clear();
            lastRect = new Rect(0f, 0f, 1f, 1f);
            GUI.enabled = true;
            GUI.color = Color.white;
            skin = null;
        }

        internal static GUISkin Skin
        {
            get
            {
                if (defaultSkin == null) defaultSkin = new GUISkin { name = "default" };
                return skin ?? defaultSkin;
            }
        }

        internal static Texture2D BlankBackground
        {
            get
            {
                if (blankBackground == null) blankBackground = new Texture2D(64, 64) { name = "blank" };
                return blankBackground;
            }
        }

        // ---- recording and input

        private static GuiControl Record(string kind, Rect rect, GUIContent content, GUIStyle style, string value)
        {
            GuiControl c = new GuiControl
            {
                Kind = kind,
                Text = content != null ? content.text ?? "" : "",
                Image = content != null && content.image != null ? content.image.name : null,
                Style = style != null ? style.name : null,
                Enabled = GUI.enabled,
                Value = value,
                Rect = new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height),
                Window = _window,
                Owner = _owner,
            };
            _controls.Add(c);
            return c;
        }

        /// <summary>True once, for the first enabled control the pending click names ("name#k": the k-th of them).</summary>
        private static bool Clicked(GuiControl c)
        {
            if (!_repaint || _click == null || clickConsumed || !c.Enabled || !c.Matches(_click) || _clickSkip-- > 0) return false;
            clickConsumed = true;
            if (c.Kind != "TextField" && c.Kind != "TextArea") focusedField = -1;
            return true;
        }

        internal static void Label(Rect r, GUIContent content, GUIStyle style) { Record("Label", r, content, style, null); }

        internal static void Box(Rect r, GUIContent content, GUIStyle style) { Record("Box", r, content, style, null); }

        internal static void DrawTexture(Rect r, Texture image)
        {
            Record("Texture", r, new GUIContent(image), null, null);
        }

        internal static bool Button(string kind, Rect r, GUIContent content, GUIStyle style)
        {
            return Clicked(Record(kind, r, content, style, null));
        }

        internal static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style)
        {
            GuiControl c = Record("Toggle", r, content, style, value ? "on" : "off");
            if (Clicked(c))
            {
                value = !value;
                c.Value = value ? "on" : "off";
            }
            return value;
        }

        internal static string Field(string kind, Rect r, string text, int maxLength, GUIStyle style)
        {
            text = text ?? "";
            int index = _fieldIndex++;
            GuiControl c = Record(kind, r, null, style, text);
            if (Clicked(c)) focusedField = index;
            if (_repaint && !textConsumed && GUI.enabled && (_text != null || _backspace) && (focusedField < 0 || focusedField == index))
            {
                textConsumed = true;
                if (_backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
                if (_text != null) text += kind == "TextField" ? _text.Replace("\n", "") : _text;
                if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
                c.Value = text;
            }
            return text;
        }

        internal static float Slider(Rect r, float value, float left, float right, GUIStyle style)
        {
            float set;
            int index = _sliderIndex++;
            if (_repaint && _slides != null && GUI.enabled && _slides.TryGetValue(index, out set))
                value = Mathf.Clamp(set, Math.Min(left, right), Math.Max(left, right));
            Record("Slider", r, null, style, value.ToString("0.###", CultureInfo.InvariantCulture));
            return value;
        }

        internal static Rect Window(int id, Rect rect, GUI.WindowFunction func, GUIContent title, GUIStyle style, bool layout)
        {
            Record("Window", rect, title, style, null);
            string outerWindow = _window;
            _window = title != null && !string.IsNullOrEmpty(title.text) ? title.text : "#" + id;
            BeginGroup(rect);
            if (layout) PushLayout(new Rect(0f, 0f, rect.width, rect.height), false);
            try
            {
                func(id);
            }
            finally
            {
                if (layout) PopLayoutTo();
                EndGroup();
                _window = outerWindow;
            }
            return rect;
        }

        // ---- groups

        internal static void BeginGroup(Rect r)
        {
            _offsets.Push(offset);
            offset = new Vector2(offset.x + r.x, offset.y + r.y);
        }

        internal static void EndGroup()
        {
            if (_offsets.Count > 0) offset = _offsets.Pop();
        }

        // ---- layout: one pass, controls stacked in their group

        internal static void PushLayout(Rect r, bool horizontal)
        {
            _layoutMarks.Push(_layout.Count);
            _layout.Push(new LayoutGroup { Rect = r, Horizontal = horizontal });
        }

        internal static void PopLayoutTo()
        {
            int mark = _layoutMarks.Count > 0 ? _layoutMarks.Pop() : 0;
            while (_layout.Count > mark) _layout.Pop();
        }

        internal static void BeginLayoutGroup(bool horizontal, GUILayoutOption[] options)
        {
            LayoutGroup parent = Top();
            float w = parent.Horizontal ? 0f : parent.Rect.width;
            float h = parent.Horizontal ? parent.Rect.height : 0f;
            Apply(options, ref w, ref h);
            Rect at = parent.Horizontal
                ? new Rect(parent.Rect.x + parent.Cursor, parent.Rect.y, w, h)
                : new Rect(parent.Rect.x, parent.Rect.y + parent.Cursor, w, h);
            _layout.Push(new LayoutGroup { Rect = at, Horizontal = horizontal });
        }

        internal static void EndLayoutGroup()
        {
            if (_layout.Count <= 1) return;
            LayoutGroup g = _layout.Pop();
            float w = g.Horizontal ? g.Cursor : Math.Max(g.Extent, g.Rect.width);
            float h = g.Horizontal ? Math.Max(g.Extent, g.Rect.height) : g.Cursor;
            Advance(Top(), w, h);
            lastRect = new Rect(g.Rect.x, g.Rect.y, w, h);
        }

        private static LayoutGroup Top()
        {
            if (_layout.Count == 0) _layout.Push(new LayoutGroup { Rect = new Rect(0f, 0f, Screen.width, Screen.height) });
            return _layout.Peek();
        }

        private static void Advance(LayoutGroup g, float w, float h)
        {
            g.Cursor += g.Horizontal ? w : h;
            g.Extent = Math.Max(g.Extent, g.Horizontal ? h : w);
        }

        private static void Apply(GUILayoutOption[] options, ref float w, ref float h)
        {
            if (options == null) return;
            foreach (GUILayoutOption o in options)
            {
                if (o == null) continue;
                switch (o.kind)
                {
                    case GUILayoutOption.Kind.Width: w = o.value; break;
                    case GUILayoutOption.Kind.Height: h = o.value; break;
                    case GUILayoutOption.Kind.MinHeight: h = Math.Max(h, o.value); break;
                    case GUILayoutOption.Kind.MaxWidth: w = Math.Min(w, o.value); break;
                }
            }
        }

        /// <summary>The next rectangle of the current layout group for content of that size.</summary>
        internal static Rect LayoutRect(float w, float h, GUILayoutOption[] options)
        {
            LayoutGroup g = Top();
            if (!g.Horizontal && w <= 0f) w = g.Rect.width;
            Apply(options, ref w, ref h);
            Rect r = g.Horizontal
                ? new Rect(g.Rect.x + g.Cursor, g.Rect.y, w, h)
                : new Rect(g.Rect.x, g.Rect.y + g.Cursor, w, h);
            Advance(g, w, h);
            lastRect = r;
            return r;
        }

        internal static Rect LayoutRect(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            Vector2 size = (style ?? GUIStyle.none).CalcSize(content);
            return LayoutRect(size.x, size.y, options);
        }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinHeight, MaxWidth }

        internal readonly Kind kind;
        internal readonly float value;

        internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;

        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }

        internal static GUIContent Of(string text) { return new GUIContent(text); }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    public class GUIStyle
    {
        private static GUIStyle _none;

        public string name = "";
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState();
        public Font font;
        public TextAnchor alignment;
        public float fixedWidth;
        public float fixedHeight;

        public GUIStyle() { }

        public static GUIStyle none
        {
            get
            {
                if (_none == null) _none = new GUIStyle { name = "none" };
                return _none;
            }
        }

        /// <summary>A style as a skin gives for a name it lacks: blank, each state with a blank 64x64 background.</summary>
        internal static GUIStyle Blank(string name)
        {
            Texture2D bg = Gui.BlankBackground;
            GUIStyle s = new GUIStyle { name = name };
            s.normal.background = s.hover.background = s.active.background = s.focused.background = s.onNormal.background = bg;
            return s;
        }

        /// <summary>Size of the content: the image's, or 8 pixels a character by 20; fixed sizes win.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            float w, h;
            if (content != null && content.image != null && string.IsNullOrEmpty(content.text))
            {
                w = content.image.width;
                h = content.image.height;
            }
            else
            {
                string text = content != null && content.text != null ? content.text : "";
                int longest = 0;
                foreach (string line in text.Split('\n')) longest = Math.Max(longest, line.Length);
                // This stub guesses the size from character counts and ignores the font and
                // padding. For example, "Play" gives 4 * 8 + 8 = 40 by 20 pixels. Unity measures
                // text with the style's font and adds the style's padding.
                w = longest * 8f + 8f;
                h = 20f * Math.Max(1, text.Split('\n').Length);
            }
            if (fixedWidth > 0f) w = fixedWidth;
            if (fixedHeight > 0f) h = fixedHeight;
            return new Vector2(w, h);
        }

        /// <summary>The on-screen size for a content size (no padding here).</summary>
        public Vector2 CalcScreenSize(Vector2 contentSize)
        {
            return new Vector2(fixedWidth > 0f ? fixedWidth : contentSize.x, fixedHeight > 0f ? fixedHeight : contentSize.y);
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> _blank = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle box = GUIStyle.Blank("box");
        public GUIStyle button = GUIStyle.Blank("button");
        public GUIStyle toggle = GUIStyle.Blank("toggle");
        public GUIStyle label = GUIStyle.Blank("label");
        public GUIStyle textField = GUIStyle.Blank("textfield");
        public GUIStyle textArea = GUIStyle.Blank("textarea");
        public GUIStyle window = GUIStyle.Blank("window");
        public GUIStyle horizontalSlider = GUIStyle.Blank("horizontalslider");
        public GUIStyle horizontalSliderThumb = GUIStyle.Blank("horizontalsliderthumb");
        public GUIStyle[] customStyles = new GUIStyle[0];

        /// <summary>The named style (built-in or custom, any case); a blank one for a name the skin lacks.</summary>
        public GUIStyle GetStyle(string styleName) { return FindStyle(styleName); }

        public GUIStyle FindStyle(string styleName)
        {
            foreach (GUIStyle s in new[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb })
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            if (customStyles != null)
                foreach (GUIStyle s in customStyles)
                    if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            // A name that no style has gets a blank style in this stub, cached per name regardless
            // of case. Unity's FindStyle returns null instead.
            GUIStyle blank;
            if (!_blank.TryGetValue(styleName ?? "", out blank))
            {
                blank = GUIStyle.Blank(styleName ?? "");
                _blank[styleName ?? ""] = blank;
            }
            return blank;
        }
    }

    public sealed class GUIUtility
    {
        /// <summary>A point of the current group in screen coordinates (y down).</summary>
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint + Gui.offset; }
    }

    public sealed class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height) { return Gui.LayoutRect(width, height, null); }
        public static Rect GetLastRect() { return Gui.lastRect; }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled = true;
        public static Color color = Color.white;
        public static int depth;

        /// <summary>The skin of the current OnGUI call (reset to a blank default before each call; null sets the default).</summary>
        public static GUISkin skin { get { return Gui.Skin; } set { Gui.skin = value; } }

        public static void Label(Rect position, string text) { Gui.Label(position, GUIContent.Of(text), skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Gui.Label(position, GUIContent.Of(text), style); }
        public static void Label(Rect position, Texture image) { Gui.Label(position, new GUIContent(image), skin.label); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Gui.Label(position, new GUIContent(image), style); }

        public static void DrawTexture(Rect position, Texture image) { Gui.DrawTexture(position, image); }

        public static bool Button(Rect position, string text) { return Gui.Button("Button", position, GUIContent.Of(text), skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Gui.Button("Button", position, GUIContent.Of(text), style); }
        public static bool Button(Rect position, Texture image) { return Gui.Button("Button", position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Gui.Button("Button", position, new GUIContent(image), style); }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Gui.Toggle(position, value, GUIContent.Of(text), style); }
        public static bool Toggle(Rect position, bool value, Texture image) { return Gui.Toggle(position, value, new GUIContent(image), skin.toggle); }

        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Gui.Field("TextArea", position, text, maxLength, style); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            // The thumb style is ignored in this stub: only the slider style is recorded. Unity
            // draws the dragging thumb with it.
            return Gui.Slider(position, value, leftValue, rightValue, slider);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            return Gui.Window(id, clientRect, func, GUIContent.Of(text), skin.window, false);
        }

        public static void BeginGroup(Rect position) { Gui.BeginGroup(position); }
        /// <summary>
        /// The style is ignored in this stub, so nothing is drawn and nothing is recorded for the
        /// group. Unity draws the style as the group's background.
        /// </summary>
        public static void BeginGroup(Rect position, GUIStyle style) { Gui.BeginGroup(position); }
        public static void EndGroup() { Gui.EndGroup(); }

        /// <summary>
        /// Empty in this stub, so window order never changes. Unity brings the window with that id
        /// in front of the others.
        /// </summary>
        public static void BringWindowToFront(int windowID) { }

        /// <summary>Inert: typed text goes to the first field drawn, whatever its name.</summary>
        public static void SetNextControlName(string name) { }

        /// <summary>Inert: typed text goes to the first field drawn, or to the field last clicked, whatever the focus.</summary>
        public static void FocusControl(string name) { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }

        private static GUISkin skin { get { return GUI.skin; } }

        private static void DoLabel(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            Gui.Label(Gui.LayoutRect(content, style, options), content, style);
        }

        public static void Label(string text, params GUILayoutOption[] options) { DoLabel(GUIContent.Of(text), skin.label, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { DoLabel(GUIContent.Of(text), style, options); }
        public static void Label(Texture image, params GUILayoutOption[] options) { DoLabel(new GUIContent(image), skin.label, options); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { DoLabel(new GUIContent(image), style, options); }

        private static bool DoButton(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            return Gui.Button("Button", Gui.LayoutRect(content, style, options), content, style);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return DoButton(GUIContent.Of(text), skin.button, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return DoButton(GUIContent.Of(text), style, options); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return DoButton(new GUIContent(image), skin.button, options); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return DoButton(new GUIContent(image), style, options); }

        private static bool DoToggle(bool value, GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            return Gui.Toggle(Gui.LayoutRect(content, style, options), value, content, style);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return DoToggle(value, GUIContent.Of(text), skin.toggle, options); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return DoToggle(value, GUIContent.Of(text), style, options); }
        public static bool Toggle(bool value, Texture image, params GUILayoutOption[] options) { return DoToggle(value, new GUIContent(image), skin.toggle, options); }

        private static string DoField(string text, int maxLength, GUIStyle style, GUILayoutOption[] options)
        {
            Rect r = Gui.LayoutRect(new GUIContent(text ?? ""), style, options);
            return Gui.Field("TextField", r, text, maxLength, style);
        }

        public static string TextField(string text, params GUILayoutOption[] options) { return DoField(text, -1, skin.textField, options); }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return DoField(text, maxLength, style, options); }

        public static void Space(float pixels) { Gui.LayoutRect(pixels, pixels, null); }

        /// <summary>
        /// In this stub the space takes zero width and height, so later controls sit directly after
        /// the earlier ones. Unity's flexible space grows to fill whatever room the group has left.
        /// </summary>
        public static void FlexibleSpace() { Gui.LayoutRect(0f, 0f, null); }

        public static void BeginHorizontal(params GUILayoutOption[] options) { Gui.BeginLayoutGroup(true, options); }
        /// <summary>
        /// The style is ignored in this stub. Unity draws it as the background of the horizontal
        /// group.
        /// </summary>
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { Gui.BeginLayoutGroup(true, options); }
        public static void EndHorizontal() { Gui.EndLayoutGroup(); }

        public static void BeginVertical(params GUILayoutOption[] options) { Gui.BeginLayoutGroup(false, options); }
        /// <summary>
        /// The style is ignored in this stub. Unity draws it as the background of the vertical
        /// group.
        /// </summary>
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { Gui.BeginLayoutGroup(false, options); }
        public static void EndVertical() { Gui.EndLayoutGroup(); }

        public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIStyle.none); }

        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
            // The style argument goes unused in this stub, so the area has no background and
            // records no control. Unity draws the style as the area's background.
            Gui.BeginGroup(screenRect);
            Gui.PushLayout(new Rect(0f, 0f, screenRect.width, screenRect.height), false);
        }

        public static void EndArea()
        {
            Gui.PopLayoutTo();
            Gui.EndGroup();
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            // The layout options are ignored in this stub: the window keeps exactly screenRect.
            // Unity applies them when it sizes the layout window.
            return Gui.Window(id, screenRect, func, GUIContent.Of(text), style, true);
        }
    }
}
