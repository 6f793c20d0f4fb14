/*
 * Custom Unity inspector for DorranixKeyboard that shows nine serialized settings in a fixed order
 * under a coloured "Parameters" header. OnEnable resolves one SerializedProperty handle per
 * setting, Init picks the header colour, and each OnInspectorGUI pass draws the header, every
 * handle in turn, and then writes the edits back. The handles are state shared between OnEnable
 * and OnInspectorGUI, so drawing relies on OnEnable having run first.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    /// <summary>
    /// This editor looks up the keyboard's serialized properties, picks the header colour and draws
    /// the properties, which the keyboard hides from the default inspector.
    /// </summary>
    [CustomEditor(typeof(DorranixKeyboard))]
    public class DorranixKeyboardEditor : DorranixCustomEditor<DorranixKeyboard>
    {
        /// <summary>
        /// Handles into the inspected keyboard's serialized data, filled once in OnEnable and read
        /// on every GUI pass.
        /// </summary>
        private SerializedProperty _inputField;
        private SerializedProperty _isHidden;
        private SerializedProperty _duplicatedInput;
        private SerializedProperty _canAttach;
        private SerializedProperty _activateImmediately;
        private SerializedProperty _deactivateImmediately;
        private SerializedProperty _offsetPosition;
        private SerializedProperty _offsetRotation;
        private SerializedProperty _attachTransform;

        public override void OnEnable()
        {
            base.OnEnable();
            // nameof yields this editor's own field name, so each lookup finds a keyboard field
            // only if it is serialized under that same name; FindProperty returns null otherwise.
            _inputField = serializedObject.FindProperty(nameof(_inputField));
            _isHidden = serializedObject.FindProperty(nameof(_isHidden));
            _duplicatedInput = serializedObject.FindProperty(nameof(_duplicatedInput));
            _canAttach = serializedObject.FindProperty(nameof(_canAttach));
            _activateImmediately = serializedObject.FindProperty(nameof(_activateImmediately));
            _deactivateImmediately = serializedObject.FindProperty(nameof(_deactivateImmediately));
            _offsetPosition = serializedObject.FindProperty(nameof(_offsetPosition));
            _offsetRotation = serializedObject.FindProperty(nameof(_offsetRotation));
            _attachTransform = serializedObject.FindProperty(nameof(_attachTransform));
        }

        /// <summary>
        /// Base-class hook that sets the colour DrawColoredHeader uses.
        /// </summary>
        protected override void Init()
		{
            SetColoredHeaderStyle(Color.darkBlue);
		}

        public override void OnInspectorGUI()
        {
            DrawColoredHeader("Parameters");
            EditorGUILayout.PropertyField(_inputField);
            EditorGUILayout.PropertyField(_isHidden);
            EditorGUILayout.PropertyField(_duplicatedInput);
            EditorGUILayout.PropertyField(_canAttach);
            EditorGUILayout.PropertyField(_activateImmediately);
            EditorGUILayout.PropertyField(_deactivateImmediately);
            EditorGUILayout.PropertyField(_offsetPosition);
            EditorGUILayout.PropertyField(_offsetRotation);
            EditorGUILayout.PropertyField(_attachTransform);
            // Runs after all nine fields are drawn, so any edit made during this pass is written
            // back to the keyboard in one step.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
