/*
 * Inspector for DorranixVideoPlayerAudioSettings that binds each serialized field of the component
 * in OnEnable and draws them in OnInspectorGUI. OnInspectorGUI reads the cached properties
 * directly, so OnEnable has to run first. When the default-settings toggle is on, only that toggle
 * is shown and the other fields keep their stored values. Edits are written back to the component
 * at the end of each draw.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;
using Application = UnityEngine.Device.Application;
using HeaderAttribute = UnityEngine.HeaderAttribute;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixVideoPlayerAudioSettings))]
    public class DorranixVideoPlayerAudioSettingsEditor : DorranixCustomEditor<DorranixVideoPlayerAudioSettings>
    {
        /// <summary>
        /// Each field name here has to match a serialized field on the target, because OnEnable
        /// uses nameof on these fields to look them up.
        /// </summary>
        private SerializedProperty _useDefaultAudioSettings;
        private SerializedProperty _positionalAudio;
        //Audio attributes
        private SerializedProperty _bypassEffects;
        private SerializedProperty _bypassReverbZones;

        /// <summary>
        /// The fields from here down are drawn in this order, and only while custom audio settings
        /// are in use.
        /// </summary>
        private SerializedProperty _priority;
        private SerializedProperty _pitch;
        private SerializedProperty _stereoPan;
        private SerializedProperty _spatialBlend;
        private SerializedProperty _reverbZoneMix;
        private SerializedProperty _dopplerLevel;
        private SerializedProperty _spread;
        private SerializedProperty _volumeRolloff;
        private SerializedProperty _customRolloffCurve;
        private SerializedProperty _minDistance;
        private SerializedProperty _maxDistance;

        public override void OnEnable()
        {
            base.OnEnable();

            // Names come from nameof on this editor's fields, which share the target's field names.
            // A name that matched no field would make FindProperty return null.
            _useDefaultAudioSettings = serializedObject.FindProperty(nameof(_useDefaultAudioSettings));
            _positionalAudio = serializedObject.FindProperty(nameof(_positionalAudio));
            _bypassEffects = serializedObject.FindProperty(nameof(_bypassEffects));
            _bypassReverbZones = serializedObject.FindProperty(nameof(_bypassReverbZones));

            _priority = serializedObject.FindProperty(nameof(_priority));
            _pitch = serializedObject.FindProperty(nameof(_pitch));
            _stereoPan = serializedObject.FindProperty(nameof(_stereoPan));
            _spatialBlend = serializedObject.FindProperty(nameof(_spatialBlend));
            _reverbZoneMix = serializedObject.FindProperty(nameof(_reverbZoneMix));
            _dopplerLevel = serializedObject.FindProperty(nameof(_dopplerLevel));
            _spread = serializedObject.FindProperty(nameof(_spread));
            _volumeRolloff = serializedObject.FindProperty(nameof(_volumeRolloff));
            _customRolloffCurve = serializedObject.FindProperty(nameof(_customRolloffCurve));
            _minDistance = serializedObject.FindProperty(nameof(_minDistance));
            _maxDistance = serializedObject.FindProperty(nameof(_maxDistance));
        }


        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        public override void OnInspectorGUI()
        {
            // Stripping the prefix turns the type name into the header text
            // "VideoPlayerAudioSettings".
            DrawColoredHeader(nameof(DorranixVideoPlayerAudioSettings).Replace("Dorranix", ""));

            EditorGUILayout.PropertyField(_useDefaultAudioSettings);
            // When the toggle is on, the hidden fields are not drawn, but their values stay
            // serialized on the component.
            if (!_useDefaultAudioSettings.boolValue)
            {
                EditorGUILayout.Space();
                EditorGUILayout.PropertyField(_positionalAudio);
                EditorGUILayout.PropertyField(_bypassEffects);
                EditorGUILayout.PropertyField(_bypassReverbZones);
                EditorGUILayout.PropertyField(_priority);
                EditorGUILayout.PropertyField(_pitch);
                EditorGUILayout.PropertyField(_stereoPan);
                EditorGUILayout.PropertyField(_spatialBlend);
                EditorGUILayout.PropertyField(_reverbZoneMix);
                EditorGUILayout.PropertyField(_dopplerLevel);
                EditorGUILayout.PropertyField(_spread);
                EditorGUILayout.PropertyField(_volumeRolloff);
                EditorGUILayout.PropertyField(_customRolloffCurve);
                EditorGUILayout.PropertyField(_minDistance);
                EditorGUILayout.PropertyField(_maxDistance);
            }

            // Writes any edit made through the fields above back to the component; without it
            // those edits would not reach the target.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
