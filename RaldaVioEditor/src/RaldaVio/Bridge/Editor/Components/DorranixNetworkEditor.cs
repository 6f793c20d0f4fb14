/*
 * Custom inspector for DorranixNetwork that lists its four connection and game-session members
 * under a coloured, untitled header; OnEnable resolves their handles, Init sets the colour, and
 * OnInspectorGUI draws them and applies edits.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixNetwork))]
	public class DorranixNetworkEditor : DorranixCustomEditor<DorranixNetwork>
	{
		private SerializedProperty _connected;

		private SerializedProperty _disconnected;

		private SerializedProperty _joinedToGameSession;

		private SerializedProperty _leaveFromGameSession;

		public override void OnEnable()
		{
			base.OnEnable();
			// nameof on the component's own members gives their declared names, which FindProperty
			// then uses as serialized field paths.
			_connected = base.serializedObject.FindProperty(nameof(DorranixNetwork.Connected));
			_disconnected = base.serializedObject.FindProperty(nameof(DorranixNetwork.Disconnected));
			_joinedToGameSession = base.serializedObject.FindProperty(nameof(DorranixNetwork.JoinedToGameSession));
			_leaveFromGameSession = base.serializedObject.FindProperty(nameof(DorranixNetwork.LeaveFromGameSession));
		}

		protected override void Init()
		{
			SetColoredHeaderStyle(Color.darkBlue);
		}

		public override void OnInspectorGUI()
		{
			DrawColoredHeader(string.Empty);
			EditorGUILayout.PropertyField(_connected);
			EditorGUILayout.PropertyField(_disconnected);
			EditorGUILayout.PropertyField(_joinedToGameSession);
			EditorGUILayout.PropertyField(_leaveFromGameSession);
			// Writes edits back once all four fields have been drawn.
			base.serializedObject.ApplyModifiedProperties();
		}
	}
}
