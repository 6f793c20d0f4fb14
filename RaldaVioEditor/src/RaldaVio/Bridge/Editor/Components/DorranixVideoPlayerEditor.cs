/*
 * Inspector for DorranixVideoPlayer that binds the player's serialized fields and draws them in a
 * fixed order. The lists of extra render targets and extra audio sources are shown only while
 * their enable toggles are on. Each time the editor is enabled, a DorranixVideoPlayerAudioSettings
 * on the same GameObject, if there is one, is handed to the player through ConnectAudioSettings.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;
using Application = UnityEngine.Device.Application;
using HeaderAttribute = UnityEngine.HeaderAttribute;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixVideoPlayer))]
    public class DorranixVideoPlayerEditor : DorranixCustomEditor<DorranixVideoPlayer>
    {
        private SerializedProperty _onEventReceived;
        private SerializedProperty _link;
        private SerializedProperty _autoPlay;
        private SerializedProperty _loop;
        private SerializedProperty _volume;
        private SerializedProperty _useNativeControls;
        private SerializedProperty _enableAdditionalRenderTargets;
        private SerializedProperty _additionalRenderTargets;
        private SerializedProperty _enableAdditionalAudioSources;
        private SerializedProperty _additionalAudioSources;
        /// <summary>
        /// Set once in OnEnable and null when the GameObject has no such component. A component
        /// added later is picked up only when the editor is enabled again.
        /// </summary>
        private DorranixVideoPlayerAudioSettings _audioSettings;

        /// <summary>
        /// Looks up the player's serialized fields and connects the audio settings found on the
        /// same GameObject.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            // This one is looked up by the player's member name, while the rest use this editor's
            // matching field names. Either way, a name mismatch makes FindProperty return null.
            _onEventReceived = serializedObject.FindProperty(nameof(DorranixVideoPlayer.OnEventReceived));
            _link = serializedObject.FindProperty(nameof(_link));
            _autoPlay = serializedObject.FindProperty(nameof(_autoPlay));
            _loop = serializedObject.FindProperty(nameof(_loop));
            _volume = serializedObject.FindProperty(nameof(_volume));
            _useNativeControls = serializedObject.FindProperty(nameof(_useNativeControls));
            _enableAdditionalRenderTargets = serializedObject.FindProperty(nameof(_enableAdditionalRenderTargets));
            _additionalRenderTargets = serializedObject.FindProperty(nameof(_additionalRenderTargets));
            _enableAdditionalAudioSources = serializedObject.FindProperty(nameof(_enableAdditionalAudioSources));
            _additionalAudioSources = serializedObject.FindProperty(nameof(_additionalAudioSources));

            // TryGetComponent leaves the out value null when nothing is found, and then nothing is
            // connected.
            if (TryGetAudioSettings(out _audioSettings))
            {
                _target.ConnectAudioSettings(_audioSettings);
            }
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        /// <summary>
        /// Each list is shown only while its enable toggle is on.
        /// </summary>
        public override void OnInspectorGUI()
        {
            DrawColoredHeader("Video Player");
            EditorGUILayout.PropertyField(_link);
            EditorGUILayout.PropertyField(_autoPlay);
            EditorGUILayout.PropertyField(_loop);
            EditorGUILayout.PropertyField(_volume);
            EditorGUILayout.PropertyField(_useNativeControls);
            EditorGUILayout.PropertyField(_enableAdditionalRenderTargets);
            if (_enableAdditionalRenderTargets.boolValue)
            {
                EditorGUILayout.PropertyField(_additionalRenderTargets);
            }
            EditorGUILayout.PropertyField(_enableAdditionalAudioSources);
            if (_enableAdditionalAudioSources.boolValue)
            {
                EditorGUILayout.PropertyField(_additionalAudioSources);
            }
            // The event field is drawn last, whatever the state of the toggles above.
            EditorGUILayout.PropertyField(_onEventReceived);
            // Pushes this draw's edits, including toggle changes, back to the player component.
            serializedObject.ApplyModifiedProperties();
        }


        private bool TryGetAudioSettings(out DorranixVideoPlayerAudioSettings audioSettings)
        {
            // Only the player's own GameObject is searched, not its parents or children.
            return _target.gameObject.TryGetComponent(out audioSettings);
        }
    }
}
