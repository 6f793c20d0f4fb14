/*
 * Replaces the default inspector for the players container with a dark blue Events header and
 * three event fields, so its other serialized fields are not shown. The properties are found once
 * in OnEnable and drawn on every repaint.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components {
    /// <summary>
    /// Inspector for DorranixPlayersContainer that shows only its three player list events.
    /// </summary>
    [CustomEditor(typeof(DorranixPlayersContainer))]
    public class DorranixPlayersContainerEditor :
        DorranixCustomEditor<DorranixPlayersContainer> {

        private SerializedProperty _localPlayerAdded;
        private SerializedProperty _playerAdded;
        private SerializedProperty _playerRemoved;

        public override void OnEnable() {
            base.OnEnable();

            // nameof ties each lookup to the member name, so a rename updates the lookup. This
            // only works while the serialized name equals that member name.
            _localPlayerAdded = serializedObject.FindProperty(nameof(DorranixPlayersContainer.LocalPlayerAdded));
            _playerAdded = serializedObject.FindProperty(nameof(DorranixPlayersContainer.PlayerAdded));
            _playerRemoved = serializedObject.FindProperty(nameof(DorranixPlayersContainer.PlayerRemoved));
        }

        protected override void Init() =>
            SetColoredHeaderStyle(Color.darkBlue);

        public override void OnInspectorGUI() {
            DrawColoredHeader("Events");

            EditorGUILayout.PropertyField(_localPlayerAdded);
            EditorGUILayout.PropertyField(_playerAdded);
            EditorGUILayout.PropertyField(_playerRemoved);

            // Writes any edits to the three events back to the container, with undo support.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
