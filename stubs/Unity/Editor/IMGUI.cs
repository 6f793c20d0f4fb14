// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, EditorGUI, EditorGUILayout, styles, Event): one log line per control, input queued by label.
//
// How a caller drives an inspector:
//   var editor = (MyEditor)Editor.CreateEditor(component);  // finds the [CustomEditor] type, runs OnEnable
//   EditorInput.Click("Add");                   // the next Button labelled "Add" returns true (a Toggle flips)
//   EditorInput.Set("Distance", 5f);            // the next control labelled "Distance" returns 5
//   EditorInput.Set("_volume", 0.5f);           // PropertyField(prop) is labelled by its field name (or the GUIContent given)
//   EditorInput.Set("Handles.Slider", pos);     // the next Handles.Slider returns pos (handles are labelled "Handles.<Name>")
//   EditorInput.MouseDown("Events", skip: 1);   // Event.current becomes a MouseDown inside the 2nd control labelled "Events"
//   editor.OnInspectorGUI();                    // or SceneView.RepaintAll() for scene GUI
//   string log = EditorLog.Text;                // one readable line per control, e.g. Slider "Distance" = 5
//   EditorLog.Clear();                          // starts a fresh pass: log, layout, GUI.changed and Event.current
// Each queued entry is used once; `skip` lets that many matching controls pass first. Input for a disabled control is lost.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace UnityEditor
{
    /// <summary>The text log that every IMGUI control and handle writes one line to.</summary>
    public static class EditorLog
    {
        private static readonly List<string> _lines = new List<string>();

        public static IReadOnlyList<string> Lines => _lines;
        public static string Text => string.Join(Environment.NewLine, _lines);

        /// <summary>Starts a fresh GUI pass: empties the log and resets layout, GUI.changed and Event.current.</summary>
        public static void Clear()
        {
            _lines.Clear();
            GUILayoutUtility.Reset();
            GUI.changed = false;
            Event.current = new Event();
        }

        /// <summary>Adds a line for a control and lays it out; a MouseDown queued for the label lands inside its rect.</summary>
        internal static Rect Write(string label, string line, float height = 20f)
        {
            _lines.Add(new string(' ', GUILayoutUtility.Depth * 2) + line + (GUI.enabled ? "" : " (disabled)"));
            var rect = GUILayoutUtility.Next(height);
            if (label != null && EditorInput.Take(label, true, out _))
                Event.current = new Event { type = EventType.MouseDown, mousePosition = rect.center };
            return rect;
        }

        /// <summary>A value as the log writes it.</summary>
        public static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case UnityEngine.Events.UnityEventBase e: return $"{e.GetType().Name} ({e.GetPersistentEventCount()} listeners)";
                case UnityEngine.Object o: return o ? o.name : "null";
                case System.Collections.IList list: return $"[{list.Count}]";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>Input queued for the controls of the next GUI passes, matched by label.</summary>
    public static class EditorInput
    {
        private sealed class Entry
        {
            public string Label;
            public object Value;
            public int Skip;
            public bool Mouse;
        }

        private static readonly object _click = new object();
        private static readonly List<Entry> _queue = new List<Entry>();

        public static int Pending => _queue.Count;

        public static void Click(string label, int skip = 0) => _queue.Add(new Entry { Label = label, Value = _click, Skip = skip });
        public static void Set(string label, object value, int skip = 0) => _queue.Add(new Entry { Label = label, Value = value, Skip = skip });
        public static void MouseDown(string label, int skip = 0) => _queue.Add(new Entry { Label = label, Skip = skip, Mouse = true });

        public static void Clear() => _queue.Clear();

        internal static bool IsClick(object value) => ReferenceEquals(value, _click);

        internal static bool Take(string label, bool mouse, out object value)
        {
            value = null;
            var entry = _queue.FirstOrDefault(e => e.Label == label && e.Mouse == mouse);
            if (entry == null) return false;
            if (entry.Skip > 0)
            {
                entry.Skip--;
                return false;
            }
            _queue.Remove(entry);
            value = entry.Value;
            return mouse || GUI.enabled;
        }

        /// <summary>Returns the value, replaced by queued input for the label; a change sets GUI.changed.</summary>
        internal static T Apply<T>(string label, T value)
        {
            if (!Take(label, false, out var input)) return value;
            T next;
            if (IsClick(input)) next = value is bool b ? (T)(object)!b : value;
            else if (input is T t) next = t;
            else if (typeof(T).IsEnum) next = (T)Enum.ToObject(typeof(T), input);
            else next = (T)Convert.ChangeType(input, typeof(T), CultureInfo.InvariantCulture);
            if (!Equals(next, value)) GUI.changed = true;
            return next;
        }

        internal static T Control<T>(string kind, string label, T value)
        {
            value = Apply(label, value);
            EditorLog.Write(label, $"{kind} \"{label}\" = {EditorLog.Format(value)}");
            return value;
        }

        internal static bool Button(string kind, string label)
        {
            var clicked = Take(label, false, out _);
            if (clicked) GUI.changed = true;
            EditorLog.Write(label, $"{kind} \"{label}\"" + (clicked ? " clicked" : ""));
            return clicked;
        }
    }

    public enum MessageType { None, Info, Warning, Error }

    public static partial class EditorStyles
    {
        public static GUIStyle label { get; } = new GUIStyle { name = "label" };
        public static GUIStyle boldLabel { get; } = new GUIStyle { name = "boldLabel", fontStyle = FontStyle.Bold };
        public static GUIStyle miniLabel { get; } = new GUIStyle { name = "miniLabel", fontSize = 9 };
        public static GUIStyle miniBoldLabel { get; } = new GUIStyle { name = "miniBoldLabel", fontSize = 9, fontStyle = FontStyle.Bold };
        public static GUIStyle helpBox { get; } = new GUIStyle { name = "helpBox" };
        public static GUIStyle miniButton { get; } = new GUIStyle { name = "miniButton" };
    }

    public static partial class EditorGUIUtility
    {
        private static float _labelWidth;

        /// <summary>Zero restores the default width, as in Unity.</summary>
        public static float labelWidth { get => _labelWidth > 0f ? _labelWidth : 150f; set => _labelWidth = value; }
        public static float standardVerticalSpacing => 2f;

        /// <summary>
        /// Always gives a fixed 1920 by 1080 rectangle at the origin, where Unity gives the actual
        /// position and size of its main window.
        /// </summary>
        public static Rect GetMainWindowPosition() => new Rect(0f, 0f, 1920f, 1080f);
    }

    public static partial class EditorGUI
    {
        private static readonly Stack<bool> _changeChecks = new Stack<bool>();
        private static readonly Stack<bool> _disabled = new Stack<bool>();

        public static void BeginChangeCheck()
        {
            _changeChecks.Push(GUI.changed);
            GUI.changed = false;
        }

        public static bool EndChangeCheck()
        {
            var changed = GUI.changed;
            GUI.changed = (_changeChecks.Count > 0 && _changeChecks.Pop()) || changed;
            return changed;
        }

        public static void BeginDisabledGroup(bool disabled)
        {
            _disabled.Push(GUI.enabled);
            GUI.enabled = GUI.enabled && !disabled;
        }

        public static void EndDisabledGroup() => GUI.enabled = _disabled.Count == 0 || _disabled.Pop();

        public struct DisabledScope : IDisposable
        {
            public DisabledScope(bool disabled) => BeginDisabledGroup(disabled);
            public void Dispose() => EndDisabledGroup();
        }

        /// <summary>
        /// Returns the label as given, and EndProperty does nothing. Unity also tracks the property
        /// here, for example to show prefab overrides in bold and to offer its context menu.
        /// </summary>
        public static GUIContent BeginProperty(Rect totalPosition, GUIContent label, SerializedProperty property) => label;
        public static void EndProperty() { }

        public static bool PropertyField(Rect position, SerializedProperty property) => PropertyField(position, property, null);
        public static bool PropertyField(Rect position, SerializedProperty property, GUIContent label) => EditorGUILayout.PropertyField(property, label);

        public static Rect PrefixLabel(Rect totalPosition, GUIContent label)
        {
            EditorLog.Write(label?.text, $"PrefixLabel \"{label?.text}\"", 0f);
            return new Rect(totalPosition.x + EditorGUIUtility.labelWidth, totalPosition.y, Math.Max(0f, totalPosition.width - EditorGUIUtility.labelWidth), totalPosition.height);
        }

        public static int Popup(Rect position, string label, int selectedIndex, string[] displayedOptions)
        {
            selectedIndex = EditorInput.Apply(label, selectedIndex);
            EditorLog.Write(label, $"Popup \"{label}\" = {selectedIndex} of [{string.Join(", ", displayedOptions)}]", 0f);
            return selectedIndex;
        }
    }

    public static partial class EditorGUILayout
    {
        public static bool PropertyField(SerializedProperty property, params GUILayoutOption[] options) => PropertyField(property, (GUIContent)null, options);

        /// <summary>
        /// Draws with the property's [CustomPropertyDrawer] if there is one (each list element too);
        /// otherwise one line, taking queued input under the label (or field name). Null throws, as in Unity.
        /// </summary>
        public static bool PropertyField(SerializedProperty property, GUIContent label, params GUILayoutOption[] options)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            var text = label?.text ?? property.name;
            var drawer = PropertyDrawer.For(property.type);
            if (drawer != null)
            {
                var rect = EditorLog.Write(text, $"PropertyField \"{text}\" drawn by {drawer.GetType().Name}");
                drawer.OnGUI(rect, property, label ?? new GUIContent(property.name));
                return false;
            }

            var value = property.boxedValue;
            var next = EditorInput.Apply(text, value);
            if (!ReferenceEquals(next, value)) property.boxedValue = property.Clamp(next);
            EditorLog.Write(text, $"PropertyField \"{text}\" = {EditorLog.Format(property.boxedValue)}");
            if (property.isArray && PropertyDrawer.For(property.elementType) != null)
            {
                for (var i = 0; i < property.arraySize; i++) PropertyField(property.GetArrayElementAtIndex(i));
            }
            // Both returns give false in every case here. Unity returns true when the property has
            // children and is expanded.
            return false;
        }

        public static Rect BeginVertical(params GUILayoutOption[] options) => GUILayoutUtility.Begin();
        public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options) => GUILayoutUtility.Begin();
        public static void EndVertical() => GUILayoutUtility.End();
        /// <summary>
        /// BeginHorizontal stacks its controls in rows, just like BeginVertical. Controls that
        /// Unity would place side by side get separate rows and rects here.
        /// </summary>
        public static Rect BeginHorizontal(params GUILayoutOption[] options) => GUILayoutUtility.Begin();
        public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => GUILayoutUtility.Begin();
        public static void EndHorizontal() => GUILayoutUtility.End();
        public static void Space() => GUILayout.Space(6f);
        public static void Space(float width) => GUILayout.Space(width);

        public static void LabelField(string label, params GUILayoutOption[] options) => EditorLog.Write(label, $"Label \"{label}\"");
        public static void LabelField(string label, GUIStyle style, params GUILayoutOption[] options) => EditorLog.Write(label, $"Label \"{label}\"");
        public static void LabelField(string label, string label2, params GUILayoutOption[] options) => EditorLog.Write(label, $"Label \"{label}\" \"{label2}\"");
        public static void HelpBox(string message, MessageType type) => EditorLog.Write(message, $"HelpBox {type} \"{message}\"");

        public static Rect GetControlRect(bool hasLabel, float height, params GUILayoutOption[] options) => GUILayoutUtility.Next(height);

        public static bool Toggle(string label, bool value, params GUILayoutOption[] options) => EditorInput.Control("Toggle", label, value);
        public static bool ToggleLeft(string label, bool value, params GUILayoutOption[] options) => EditorInput.Control("ToggleLeft", label, value);
        public static float FloatField(string label, float value, params GUILayoutOption[] options) => EditorInput.Control("FloatField", label, value);
        public static int LayerField(string label, int layer, params GUILayoutOption[] options) => EditorInput.Control("LayerField", label, layer);
        public static Vector3 Vector3Field(string label, Vector3 value, params GUILayoutOption[] options) => EditorInput.Control("Vector3Field", label, value);
        public static Gradient GradientField(string label, Gradient value, params GUILayoutOption[] options) => EditorInput.Control("GradientField", label, value);

        public static UnityEngine.Object ObjectField(string label, UnityEngine.Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options)
            => EditorInput.Control("ObjectField", label, obj);

        /// <summary>Queued input is clamped to the slider's range.</summary>
        public static float Slider(string label, float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            var next = EditorInput.Apply(label, value);
            if (next != value) next = Mathf.Clamp(next, leftValue, rightValue);
            EditorLog.Write(label, $"Slider \"{label}\" = {EditorLog.Format(next)}");
            return next;
        }
    }
}

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12 }

    [Serializable]
    public partial class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    [Serializable]
    public partial class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    [Serializable]
    public partial class GUIStyle
    {
        public string name { get; set; } = string.Empty;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public int fontSize { get; set; }

        public GUIStyle() { }

        /// <summary>Copies every setting; the states are copied too, sharing their background textures.</summary>
        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            active = new GUIStyleState { background = other.active.background, textColor = other.active.textColor };
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            alignment = other.alignment;
            fontStyle = other.fontStyle;
            fontSize = other.fontSize;
        }

        /// <summary>As in Unity, a string names a style of the current skin.</summary>
        public static implicit operator GUIStyle(string str) => new GUIStyle { name = str };
    }

    public partial class GUIContent
    {
        public string text { get; set; } = string.Empty;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    /// <summary>The event being processed; a queued MouseDown replaces it until it is used.</summary>
    public partial class Event
    {
        public static Event current { get; internal set; } = new Event();

        public EventType type { get; set; } = EventType.Repaint;
        public Vector2 mousePosition { get; set; }

        public void Use() => type = EventType.Used;
    }

    public sealed class GUILayoutOption
    {
        internal readonly string Name;
        internal readonly object Value;

        internal GUILayoutOption(string name, object value) { Name = name; Value = value; }
    }

    /// <summary>A plain top-down layout: each control takes the next row; a group spans its rows.</summary>
    public static partial class GUILayoutUtility
    {
        private static readonly Stack<float> _groups = new Stack<float>();
        private static float _y;
        private static Rect _last;

        internal static int Depth => _groups.Count;

        internal static void Reset()
        {
            _groups.Clear();
            _y = 0f;
            _last = Rect.zero;
        }

        internal static Rect Next(float height)
        {
            // Every rect is 300 wide at x 0, and layout options such as Width or Height are never
            // read. Unity sizes controls to the view and to those options.
            _last = new Rect(0f, _y, 300f, height);
            _y += height;
            return _last;
        }

        internal static Rect Begin()
        {
            _groups.Push(_y);
            return new Rect(0f, _y, 300f, 0f);
        }

        internal static void End()
        {
            var start = _groups.Count > 0 ? _groups.Pop() : 0f;
            _last = new Rect(0f, start, 300f, _y - start);
        }

        public static Rect GetLastRect() => _last;
    }

    public static partial class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption("ExpandWidth", expand);

        /// <summary>
        /// Adds no space to the layout here, so the next control's rect starts right after the
        /// previous one, where Unity moves it down by the given pixels. FlexibleSpace likewise does
        /// nothing.
        /// </summary>
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static bool Button(string text, params GUILayoutOption[] options) => UnityEditor.EditorInput.Button("Button", text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => UnityEditor.EditorInput.Button("Button", text);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => UnityEditor.EditorInput.Button("Button", content.text);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => UnityEditor.EditorInput.Button("Button", content.text);

        public static void Label(string text, params GUILayoutOption[] options) => UnityEditor.EditorLog.Write(text, $"Label \"{text}\"");
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => UnityEditor.EditorLog.Write(text, $"Label \"{text}\"");
    }

    public static partial class GUI
    {
        public static bool changed { get; set; }
        public static bool enabled { get; set; } = true;
        public static Color backgroundColor { get; set; } = Color.white;

        /// <summary>
        /// Ignores position and takes a zero-height row, so GetLastRect returns that row
        /// afterwards. Unity's GUI.Label draws at position and leaves the layout's last rect alone.
        /// </summary>
        public static void Label(Rect position, string text) => UnityEditor.EditorLog.Write(text, $"Label \"{text}\"", 0f);
        public static void Label(Rect position, Texture image) => UnityEditor.EditorLog.Write(null, $"Label image {UnityEditor.EditorLog.Format(image)}", 0f);
    }
}
