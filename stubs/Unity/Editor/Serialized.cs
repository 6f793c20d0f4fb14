// Stand-in for Unity's SerializedObject/SerializedProperty: reads the target's serialized fields by name; edits wait for ApplyModifiedProperties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor
{
    /// <summary>Paths are field names joined by dots; list elements are written Array.data[i], as in Unity.</summary>
    public partial class SerializedObject
    {
        internal readonly Dictionary<string, (SerializedProperty property, object value)> Pending = new Dictionary<string, (SerializedProperty, object)>();

        public SerializedObject(UnityEngine.Object obj)
        {
            targetObject = obj;
        }

        public UnityEngine.Object targetObject { get; }

        /// <summary>Null when the target has no serialized field of that name, as in Unity.</summary>
        public SerializedProperty FindProperty(string propertyPath)
        {
            var parts = (propertyPath ?? string.Empty).Split('.');
            var property = SerializedProperty.Field(this, targetObject?.GetType(), parts[0], new List<object>());
            return parts.Length == 1 || property == null ? property : property.FindPropertyRelative(string.Join(".", parts.Skip(1)));
        }

        /// <summary>Drops edits not yet applied, so reads show the target's values again.</summary>
        public void Update() => Pending.Clear();

        /// <summary>Writes pending edits to the target's fields; false when there were none.</summary>
        public bool ApplyModifiedProperties()
        {
            if (Pending.Count == 0) return false;
            foreach (var (property, value) in Pending.Values.ToList()) property.Write(value);
            Pending.Clear();
            // Unity also records an undo step when applying edits; this stub only writes the
            // fields and marks the target dirty.
            EditorUtility.SetDirty(targetObject);
            return true;
        }
    }

    public partial class SerializedProperty
    {
        private readonly List<object> _path;
        private readonly RangeAttribute _range;

        private SerializedProperty(SerializedObject serializedObject, List<object> path, string name, Type type, RangeAttribute range = null)
        {
            this.serializedObject = serializedObject;
            _path = path;
            this.name = name;
            this.type = type;
            _range = range;
        }

        public SerializedObject serializedObject { get; }
        public string name { get; }
        public string propertyPath => string.Join(".", _path.Select(p => p is int i ? $"Array.data[{i}]" : (string)p));

        /// <summary>The field's declared type (Unity gives a type name; the stand-in keeps the Type).</summary>
        internal Type type { get; }
        internal Type elementType => type.IsArray ? type.GetElementType() : type.IsGenericType && typeof(IList).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;

        public bool isArray => elementType != null;
        /// <summary>
        /// Read-only in this stub, while Unity's arraySize can also be set to grow or shrink the
        /// list.
        /// </summary>
        public int arraySize => (boxedValue as IList)?.Count ?? 0;

        internal static SerializedProperty Field(SerializedObject owner, Type declaring, string fieldName, List<object> parentPath)
        {
            var field = declaring == null ? null : Serialization.SerializedFields(declaring).FirstOrDefault(f => f.Name == fieldName);
            return field == null ? null : new SerializedProperty(owner, new List<object>(parentPath) { fieldName }, fieldName, field.FieldType,
                field.GetCustomAttribute<RangeAttribute>());
        }

        public SerializedProperty FindPropertyRelative(string relativePropertyPath)
        {
            var property = this;
            foreach (var part in relativePropertyPath.Split('.'))
            {
                if (part == "Array") continue;
                property = part.StartsWith("data[") ? property.GetArrayElementAtIndex(int.Parse(part.Substring(5).TrimEnd(']'), CultureInfo.InvariantCulture))
                    : Field(serializedObject, property.type, part, property._path);
                if (property == null) return null;
            }
            return property;
        }

        public SerializedProperty GetArrayElementAtIndex(int index)
        {
            if (!isArray || index < 0 || index >= arraySize) return null;
            return new SerializedProperty(serializedObject, new List<object>(_path) { index }, $"data[{index}]", elementType);
        }

        /// <summary>The pending edit if there is one, else the field's current value.</summary>
        public object boxedValue
        {
            // Pending edits are matched by exact path only, so after an edit to a parent, its
            // child properties still read the target's old values until the edit is applied. In
            // Unity, the serialized copy shows the edit at every path at once.
            get => serializedObject.Pending.TryGetValue(propertyPath, out var pending) ? pending.value : Read();
            set
            {
                if (value != null && !type.IsInstanceOfType(value))
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                serializedObject.Pending[propertyPath] = (this, value);
            }
        }

        /// <summary>Keeps a number given to a [Range] field within its bounds, as the slider Unity draws there does.</summary>
        internal object Clamp(object value)
        {
            return _range == null ? value : Math.Clamp(Convert.ToSingle(value, CultureInfo.InvariantCulture), _range.min, _range.max);
        }

        public bool boolValue { get => (bool)boxedValue; set => boxedValue = value; }
        public int intValue { get => Convert.ToInt32(boxedValue, CultureInfo.InvariantCulture); set => boxedValue = value; }
        public string stringValue { get => (string)boxedValue; set => boxedValue = value; }
        public int enumValueFlag { get => Convert.ToInt32(boxedValue, CultureInfo.InvariantCulture); set => boxedValue = value; }
        public UnityEngine.Object objectReferenceValue { get => boxedValue as UnityEngine.Object; set => boxedValue = value; }

        private object Read()
        {
            object current = serializedObject.targetObject;
            foreach (var step in _path)
            {
                if (current == null) return null;
                current = Get(current, step);
            }
            return current;
        }

        internal void Write(object value) => Set(serializedObject.targetObject, 0, value);

        /// <summary>Sets the value at the end of the path, writing value-type parents back on the way out.</summary>
        private object Set(object owner, int depth, object value)
        {
            var step = _path[depth];
            if (depth < _path.Count - 1)
            {
                var child = Get(owner, step);
                if (child == null) return owner;
                value = Set(child, depth + 1, value);
            }
            if (step is int index) ((IList)owner)[index] = value;
            else Serialization.SerializedFields(owner.GetType()).First(f => f.Name == (string)step).SetValue(owner, value);
            return owner;
        }

        private static object Get(object owner, object step)
        {
            if (step is int index) return owner is IList list && index < list.Count ? list[index] : null;
            return Serialization.SerializedFields(owner.GetType()).FirstOrDefault(f => f.Name == (string)step)?.GetValue(owner);
        }
    }
}
