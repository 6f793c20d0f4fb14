/*
 * Custom inspector for DorranixVideoEventsHandler that lists twelve playback-event members under a
 * coloured, untitled header. OnEnable resolves one SerializedProperty handle per event, Init sets
 * the header colour, and OnInspectorGUI draws the events in a fixed order, from ready-to-play
 * through seeking and buffering to pause and unpause, and then applies edits. The handles are
 * shared state that OnInspectorGUI reads, so OnEnable must have run before drawing.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixVideoEventsHandler))]
	public class DorranixVideoEventsHandlerEditor : DorranixCustomEditor<DorranixVideoEventsHandler>
	{
		/// <summary>
		/// One handle per event member, declared in the order they are drawn.
		/// </summary>
		private SerializedProperty _readyToPlay, _started, _firstFrameReady, _finishedPlaying, _closing, _error, _startedSeeking, _finishedSeeking, _startedBuffering, _finishedBuffering, _paused, _unpaused;

		public override void OnEnable()
        {
            base.OnEnable();
			// nameof on the handler's members gives the serialized names to look up; FindProperty
			// returns null for a name that is not serialized.
			_readyToPlay = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.ReadyToPlay));
			_started = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.Started));
			_firstFrameReady = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.FirstFrameReady));
			_finishedPlaying = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.FinishedPlaying));
            _closing = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.Closing));
			_error = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.Error));
			_startedSeeking = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.StartedSeeking));
			_finishedSeeking = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.FinishedSeeking));
			_startedBuffering = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.StartedBuffering));
			_finishedBuffering = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.FinishedBuffering));
			_paused = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.Paused));
			_unpaused = serializedObject.FindProperty(nameof(DorranixVideoEventsHandler.Unpaused));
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
            // Passes an empty title to the coloured header.
            DrawColoredHeader(string.Empty);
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
			// Writes back changes from any of the twelve fields after the last one is drawn.
			serializedObject.ApplyModifiedProperties();
        }
	}
}
