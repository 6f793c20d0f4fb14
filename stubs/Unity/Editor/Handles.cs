// Stand-in for Unity's scene GUI (Handles, HandleUtility, SceneView, CompareFunction): each handle writes one log line; input is queued as "Handles.<Name>".
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace UnityEditor
{
    public static partial class Handles
    {
        public delegate void CapFunction(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType);

        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static CompareFunction zTest { get; set; } = CompareFunction.Always;

        public static Color xAxisColor => new Color(0.858f, 0.243f, 0.113f, 0.93f);
        public static Color yAxisColor => new Color(0.603f, 0.952f, 0.282f, 0.93f);
        public static Color zAxisColor => new Color(0.227f, 0.478f, 0.972f, 0.93f);

        /// <summary>
        /// Both caps draw nothing here, where Unity draws an arrow or a cube. Slider and
        /// ScaleValueHandle never call the cap they are given.
        /// </summary>
        public static void ArrowHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) { }
        public static void CubeHandleCap(int controlID, Vector3 position, Quaternion rotation, float size, EventType eventType) { }

        public static void DrawWireCube(Vector3 center, Vector3 size) => Log($"DrawWireCube {matrix.MultiplyPoint(center)} {size}");
        public static void DrawWireDisc(Vector3 center, Vector3 normal, float radius) => Log($"DrawWireDisc {matrix.MultiplyPoint(center)} normal {normal} r={EditorLog.Format(radius)}");
        public static void Label(Vector3 position, string text) => Log($"Label \"{text}\" at {matrix.MultiplyPoint(position)}");
        public static void Label(Vector3 position, string text, GUIStyle style) => Label(position, text);

        /// <summary>Logs the rectangle's centre in world space (through Handles.matrix) with its colours and depth test.</summary>
        public static void DrawSolidRectangleWithOutline(Rect rectangle, Color faceColor, Color outlineColor)
        {
            var center = matrix.MultiplyPoint(new Vector3(rectangle.center.x, rectangle.center.y, 0f));
            EditorLog.Write(null, $"Handles.DrawSolidRectangleWithOutline {rectangle} at {center} face {faceColor} outline {outlineColor} zTest {zTest}", 0f);
        }

        /// <summary>
        /// Unity returns the position the user dragged to, with snap applied. Here the result is
        /// the queued input or the position unchanged, and snap is ignored.
        /// </summary>
        public static Vector3 Slider(Vector3 position, Vector3 direction, float size, CapFunction capFunction, float snap)
            => Control("Slider", position, $" dir {direction}");

        public static float ScaleValueHandle(float value, Vector3 position, Quaternion rotation, float size, CapFunction capFunction, float snap)
            => Control("ScaleValueHandle", value, $" at {position}");

        private static T Control<T>(string name, T value, string detail)
        {
            var label = "Handles." + name;
            value = EditorInput.Apply(label, value);
            EditorLog.Write(label, $"{label} = {EditorLog.Format(value)}{detail}", 0f);
            return value;
        }

        private static void Log(string line) => EditorLog.Write(null, $"Handles.{line} {color}", 0f);
    }

    public static partial class HandleUtility
    {
        /// <summary>Unity scales by the camera distance; with no camera the size is 1.</summary>
        public static float GetHandleSize(Vector3 position) => 1f;
    }

    public partial class SceneView : EditorWindow
    {
        public static event Action<SceneView> duringSceneGui;

        private static SceneView _view;

        /// <summary>
        /// Runs one scene GUI pass: every duringSceneGui handler draws now, except those of destroyed
        /// editors (Unity would have disabled them, which unsubscribes).
        /// </summary>
        public static void RepaintAll()
        {
            EditorDomain.Load();
            if (_view == null) _view = CreateInstance<SceneView>();
            foreach (Action<SceneView> handler in duringSceneGui?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                if (handler.Target is UnityEngine.Object owner && owner == null) continue;
                handler(_view);
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
}
