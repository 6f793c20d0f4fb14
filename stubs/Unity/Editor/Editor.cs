// Stand-in for Unity's editor object model (Editor, PropertyDrawer, EditorWindow, EditorUtility, Undo, PrefabUtility, EditorApplication).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomEditor : Attribute
    {
        public CustomEditor(Type inspectedType) : this(inspectedType, false) { }
        public CustomEditor(Type inspectedType, bool editorForChildClasses) { this.inspectedType = inspectedType; this.editorForChildClasses = editorForChildClasses; }

        public Type inspectedType { get; }
        public bool editorForChildClasses { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CustomPropertyDrawer : Attribute
    {
        public CustomPropertyDrawer(Type type) { this.type = type; }

        public Type type { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InitializeOnLoadAttribute : Attribute { }

    /// <summary>
    /// What Unity does on loading the project's code: loads every assembly beside the program that
    /// uses Unity, then runs [InitializeOnLoad] static constructors once.
    /// </summary>
    internal static class EditorDomain
    {
        private static bool _loaded;

        internal static IEnumerable<Type> Types => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        });

        internal static void Load()
        {
            if (!_loaded)
            {
                _loaded = true;
                var unity = typeof(Editor).Assembly.GetName().Name;
                foreach (var path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    using (var pe = new PEReader(File.OpenRead(path)))
                    {
                        if (!pe.HasMetadata) continue;
                        var metadata = pe.GetMetadataReader();
                        if (!metadata.AssemblyReferences.Any(r => metadata.GetString(metadata.GetAssemblyReference(r).Name) == unity)) continue;
                    }
                    Assembly.Load(AssemblyName.GetAssemblyName(path));
                }
            }
            foreach (var type in Types.Where(t => t.IsDefined(typeof(InitializeOnLoadAttribute), false)))
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
        }

        /// <summary>Calls a method Unity calls by name (OnEnable, OnDisable...), private ones included.</summary>
        internal static void Message(object target, string methodName)
        {
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                var method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                method.Invoke(target, null);
                return;
            }
        }
    }

    public partial class Editor : ScriptableObject
    {
        private SerializedObject _serializedObject;

        public UnityEngine.Object target { get; set; }
        /// <summary>
        /// Holds only the single target here. In Unity, targets lists every object being inspected,
        /// so it can hold several when more than one object is selected.
        /// </summary>
        public UnityEngine.Object[] targets => new[] { target };
        public SerializedObject serializedObject => _serializedObject ??= new SerializedObject(target);

        public virtual void OnInspectorGUI() { }

        /// <summary>
        /// Does nothing here, where Unity redraws the inspector. The GUI only runs again when the
        /// caller calls OnInspectorGUI itself.
        /// </summary>
        public void Repaint() { }

        /// <summary>Makes the target's [CustomEditor] (a plain Editor if none) and runs its OnEnable.</summary>
        public static Editor CreateEditor(UnityEngine.Object targetObject)
        {
            EditorDomain.Load();
            var targetType = targetObject.GetType();
            var editorType = EditorDomain.Types.FirstOrDefault(t => t.GetCustomAttributes<CustomEditor>().Any(a => a.inspectedType == targetType))
                ?? EditorDomain.Types.FirstOrDefault(t => t.GetCustomAttributes<CustomEditor>().Any(a => a.editorForChildClasses && a.inspectedType.IsAssignableFrom(targetType)))
                ?? typeof(Editor);
            var editor = (Editor)CreateInstance(editorType);
            editor.target = targetObject;
            EditorDomain.Message(editor, "OnEnable");
            return editor;
        }

        /// <summary>What Unity does when an inspector closes: OnDisable, then the editor is destroyed.</summary>
        public static void Close(Editor editor)
        {
            EditorDomain.Message(editor, "OnDisable");
            DestroyImmediate(editor);
        }
    }

    public abstract partial class PropertyDrawer
    {
        public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label) { }

        /// <summary>A new drawer of the [CustomPropertyDrawer] type for the value type, or null.</summary>
        internal static PropertyDrawer For(Type valueType)
        {
            if (valueType == null) return null;
            var drawerType = EditorDomain.Types.FirstOrDefault(t => typeof(PropertyDrawer).IsAssignableFrom(t)
                && t.GetCustomAttributes<CustomPropertyDrawer>().Any(a => a.type == valueType));
            // Matches only the exact value type. Unity can also apply a drawer to subclasses of
            // the type when its attribute asks for that, which this attribute cannot express.
            return drawerType == null ? null : (PropertyDrawer)Activator.CreateInstance(drawerType);
        }
    }

    /// <summary>One window per type; GetWindow makes and enables it, Close disables and destroys it.</summary>
    public partial class EditorWindow : ScriptableObject
    {
        private static readonly List<EditorWindow> _open = new List<EditorWindow>();

        public GUIContent titleContent { get; set; } = new GUIContent();
        public Rect position { get; set; }
        public Vector2 minSize { get; set; }
        public Vector2 maxSize { get; set; }
        public UnityEngine.UIElements.VisualElement rootVisualElement { get; } = new UnityEngine.UIElements.VisualElement();

        public static T GetWindow<T>() where T : EditorWindow
        {
            EditorDomain.Load();
            if (_open.OfType<T>().FirstOrDefault() is T open) return open;
            var window = CreateInstance<T>();
            _open.Add(window);
            EditorDomain.Message(window, "OnEnable");
            return window;
        }

        public static bool HasOpenInstances<T>() where T : EditorWindow => _open.OfType<T>().Any();

        /// <summary>
        /// Does nothing here, where Unity schedules a redraw of the window.
        /// </summary>
        public void Repaint() { }

        public void Close()
        {
            if (!_open.Remove(this)) return;
            EditorDomain.Message(this, "OnDisable");
            EditorDomain.Message(this, "OnDestroy");
            DestroyImmediate(this);
        }
    }

    public static partial class EditorUtility
    {
        private static readonly HashSet<UnityEngine.Object> _dirty = new HashSet<UnityEngine.Object>();

        public static void SetDirty(UnityEngine.Object target)
        {
            if (!ReferenceEquals(target, null)) _dirty.Add(target);
        }

        public static bool IsDirty(UnityEngine.Object target) => _dirty.Contains(target);
    }

    /// <summary>Keeps the names of the recorded undo steps; stepping back is not stood in for.</summary>
    public static partial class Undo
    {
        public static readonly List<string> Recorded = new List<string>();

        public static void RecordObject(UnityEngine.Object objectToUndo, string name) => Recorded.Add(name);
    }

    public enum PrefabAssetType { NotAPrefab, Regular, Model, Variant, MissingAsset }

    public enum PrefabInstanceStatus { NotAPrefab, Connected, Disconnected, MissingAsset }

    /// <summary>Scene objects built by code are never prefabs.</summary>
    public static partial class PrefabUtility
    {
        public static PrefabAssetType GetPrefabAssetType(UnityEngine.Object componentOrGameObject) => PrefabAssetType.NotAPrefab;
        public static PrefabInstanceStatus GetPrefabInstanceStatus(UnityEngine.Object componentOrGameObject) => PrefabInstanceStatus.NotAPrefab;
    }

    public static partial class EditorApplication
    {
        public delegate void CallbackFunction();

        private static readonly DateTime _start = DateTime.UtcNow;

        /// <summary>Called on each editor tick; the host invokes it.</summary>
        public static CallbackFunction update;

        /// <summary>
        /// Counts from when this class's static fields were initialized, not from the editor's
        /// start as in Unity, so early reads are close to zero.
        /// </summary>
        public static double timeSinceStartup => (DateTime.UtcNow - _start).TotalSeconds;
    }
}

namespace UnityEngine.Device
{
    /// <summary>Unity's device-simulator view of Application; nothing in the editor code reads it yet.</summary>
    public static partial class Application
    {
    }
}
