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
			// nameof ties each property path to the field name, so renaming a field breaks the
			// build instead of making FindProperty return null.
			_amplify = serializedObject.FindProperty(nameof(DorranixPlayerVoiceAmplifier._amplify));
			_amplifyDistance = serializedObject.FindProperty(nameof(DorranixPlayerVoiceAmplifier._amplifyDistance));
		}

		protected override void DrawTitle()
		{
			DrawTitle(Color.darkBlue);
		}

		public override void OnInspectorGUI()
		{
			Title();

			EditorGUILayout.PropertyField(_amplify);

			// The distance field is drawn only while amplify is on; hiding it leaves its stored
			// value unchanged.
			if (_amplify.boolValue)
			{
				EditorGUILayout.PropertyField(_amplifyDistance);
			}

			// Writes inspector edits back to the component; without this, changes made in the
			// fields are lost.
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
			_voiceLevel = serializedObject.FindProperty(nameof(DorranixPlayerVoiceLevel._voiceLevel));
		}

		protected override void DrawTitle()
		{
			DrawTitle(Color.darkBlue);
		}

		public override void OnInspectorGUI()
		{
			Title();
			EditorGUILayout.PropertyField(_voiceLevel);
			serializedObject.ApplyModifiedProperties();
		}
	}
}
