/*
 * Shows the teleport component's position, rotation and done fields in a custom inspector under a
 * dark blue header. It draws them through serialized properties that are looked up once when the
 * editor is enabled.
 */
using UnityEditor;
using UnityEngine;
using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.Editor.Components {
    [CustomEditor(typeof(DorranixPlayerTeleport))]
    public class DorranixPlayerTeleportEditor : DorranixCustomEditor<DorranixPlayerTeleport> {

        private SerializedProperty _teleportPosition;
        private SerializedProperty _teleportRotation;
        private SerializedProperty _teleportDone;

        public override void OnEnable() {
            base.OnEnable();

            // The lookups use the serialized field names as strings. If a name no longer matches,
            // FindProperty returns null.
            _teleportPosition = serializedObject.FindProperty("_teleportPosition");
            _teleportRotation = serializedObject.FindProperty("_teleportRotation");
            _teleportDone = serializedObject.FindProperty("_teleportDone");
        }

        protected override void Init() =>
            SetColoredHeaderStyle(Color.darkBlue);

        public override void OnInspectorGUI() {
            DrawColoredHeader("Parameters");

            EditorGUILayout.PropertyField(_teleportPosition);
            EditorGUILayout.PropertyField(_teleportRotation);
            EditorGUILayout.Space();
            EditorGUILayout.PropertyField(_teleportDone);

            // Writes the edits back to the component, with undo support.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
