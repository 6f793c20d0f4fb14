using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixVideoEventsHandler))]
	public class DorranixPlayerEventsHandlerEditor : DorranixCustomEditor<DorranixVideoEventsHandler>
	{
		/// <summary>
		/// Each name must match a serialized field on the video events component, because OnEnable
		/// looks them up by name.
		/// </summary>
		private SerializedProperty _readyToPlay, _started, _firstFrameReady, _finishedPlaying, _closing, _error, _startedSeeking, _finishedSeeking, _startedBuffering, _finishedBuffering, _paused, _unpaused;

		public override void OnEnable()
        {
            base.OnEnable();
			_readyToPlay = serializedObject.FindProperty(nameof(_readyToPlay));
			_started = serializedObject.FindProperty(nameof(_started));
			_firstFrameReady = serializedObject.FindProperty(nameof(_firstFrameReady));
			_finishedPlaying = serializedObject.FindProperty(nameof(_finishedPlaying));
            _closing = serializedObject.FindProperty(nameof(_closing));
			_error = serializedObject.FindProperty(nameof(_error));
			_startedSeeking = serializedObject.FindProperty(nameof(_startedSeeking));
			_finishedSeeking = serializedObject.FindProperty(nameof(_finishedSeeking));
			_startedBuffering = serializedObject.FindProperty(nameof(_startedBuffering));
			_finishedBuffering = serializedObject.FindProperty(nameof(_finishedBuffering));
			_paused = serializedObject.FindProperty(nameof(_paused));
			_unpaused = serializedObject.FindProperty(nameof(_unpaused));
		}

        protected override void WriteHeader()
		{
            CustomHeader(Color.darkBlue);
		}

        /// <summary>
        /// Fields are drawn top to bottom, so the call order here is the order shown in the
        /// inspector.
        /// </summary>
        public override void OnInspectorGUI()
        {
            WriteHeader();
            EditorGUILayout.PropertyField(_readyToPlay);
			EditorGUILayout.PropertyField(_started);
			EditorGUILayout.PropertyField(_firstFrameReady);
			EditorGUILayout.PropertyField(_finishedPlaying);
			EditorGUILayout.PropertyField(_closing);
			EditorGUILayout.PropertyField(_error);
			EditorGUILayout.PropertyField(_startedSeeking);
			EditorGUILayout.PropertyField(_finishedSeeking);
			EditorGUILayout.PropertyField(_startedBuffering);
			EditorGUILayout.PropertyField(_finishedBuffering);
			EditorGUILayout.PropertyField(_paused);
			EditorGUILayout.PropertyField(_unpaused);
			// Commits edits made through the fields above; without this call, changes to the hooks
			// are not written back to the component.
			serializedObject.ApplyModifiedProperties();
        }
	}
}
