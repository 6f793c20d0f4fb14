/*
 * Inspectors for two voice components. Each caches its SerializedProperty handles in OnEnable and
 * sets a dark blue header style in Init. Each draws an untitled colored header, then its fields,
 * and then writes the edits back to the component.
 */
using UnityEditor;
using UnityEngine;
using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixPlayerVoiceAmplifier))]
	public class DorranixPlayerVoiceAmplifierEditor : DorranixCustomEditor<DorranixPlayerVoiceAmplifier>
	{
		private SerializedProperty _amplify;
		private SerializedProperty _amplifyDistance;

		public override void OnEnable()
		{
			base.OnEnable();
			// nameof takes this editor's own fields, which share the component's field names; a
			// mismatch makes FindProperty return null.
			_amplify = serializedObject.FindProperty(nameof(_amplify));
			_amplifyDistance = serializedObject.FindProperty(nameof(_amplifyDistance));
		}

		protected override void Init()
		{
			SetColoredHeaderStyle(Color.darkBlue);
		}

		public override void OnInspectorGUI()
		{
			DrawColoredHeader(string.Empty);

			EditorGUILayout.PropertyField(_amplify);

			// Hiding the distance field does not reset it, so its stored value is kept while
			// amplify is off.
			if (_amplify.boolValue)
			{
				EditorGUILayout.PropertyField(_amplifyDistance);
			}

			serializedObject.ApplyModifiedProperties();
		}
	}

	[CustomEditor(typeof(DorranixPlayerVoiceLevel))]
	public class DorranixPlayerVoiceLevelEditor : DorranixCustomEditor<DorranixPlayerVoiceLevel>
	{
		private SerializedProperty _voiceLevel;

		public override void OnEnable()
		{
			base.OnEnable();
			_voiceLevel = serializedObject.FindProperty(nameof(_voiceLevel));
		}

		protected override void Init()
		{
			SetColoredHeaderStyle(Color.darkBlue);
		}

		public override void OnInspectorGUI()
		{
			DrawColoredHeader(string.Empty);
			EditorGUILayout.PropertyField(_voiceLevel);
			// Without this call, edits made through the field are not written back to the
			// component.
			serializedObject.ApplyModifiedProperties();
		}
	}
}
