// Stand-in for Unity's engine services and attributes (Debug, Application, Time, Gizmos, GUIUtility, serialization attributes).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Writes to the console and raises Application.logMessageReceived, as Unity does.</summary>
    public static partial class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context argument is ignored in this stub; Unity uses it to highlight that object in
        /// the editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception == null ? "null" : exception.GetType().Name + ": " + exception.Message);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));

        private static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.RaiseLog(text, Environment.StackTrace, type);
        }
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Settable here and false until set; in Unity isPlaying is read-only and reflects play
        /// mode.
        /// </summary>
        public static bool isPlaying { get; set; }
        public static string dataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "Assets");

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static partial class Time
    {
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Nothing advances time or deltaTime in this stub; in Unity both are read-only and updated
        /// by the engine each frame.
        /// </summary>
        public static float time { get; set; }
        public static float realtimeSinceStartup => (float)(DateTime.UtcNow - _start).TotalSeconds;

        private static readonly DateTime _start = DateTime.UtcNow;
    }

    /// <summary>Records each gizmo drawn as one readable line.</summary>
    public static partial class Gizmos
    {
        public static readonly List<string> Drawn = new List<string>();

        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>
        /// Nothing is drawn in this stub; each call appends a line to Drawn, and Gizmos.matrix is
        /// not applied to the positions, unlike Unity.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) => Drawn.Add($"WireSphere {center} r={radius.ToString(CultureInfo.InvariantCulture)} {color}");
        public static void DrawWireCube(Vector3 center, Vector3 size) => Drawn.Add($"WireCube {center} {size} {color}");
        public static void DrawCube(Vector3 center, Vector3 size) => Drawn.Add($"Cube {center} {size} {color}");
        public static void DrawLine(Vector3 from, Vector3 to) => Drawn.Add($"Line {from} {to} {color}");
    }

    public partial class GUIUtility
    {
        /// <summary>
        /// A plain string in this stub; in Unity this property reads and writes the system
        /// clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    public class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ColorUsageAttribute : PropertyAttribute
    {
        public readonly bool showAlpha;
        public readonly bool hdr;
        public ColorUsageAttribute(bool showAlpha, bool hdr = false) { this.showAlpha = showAlpha; this.hdr = hdr; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public string componentMenu { get; }
    }
}
