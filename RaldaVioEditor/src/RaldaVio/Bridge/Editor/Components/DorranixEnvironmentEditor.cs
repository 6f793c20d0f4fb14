/*
 * Inspector for DorranixEnvironment that shows each group of environment settings only while its
 * apply toggle is on. OnEnable looks up every serialized property once and caches it.
 * OnInspectorGUI then refreshes the values with Update, draws the toggles and the fields that
 * depend on them, and writes the edits back with ApplyModifiedProperties. Which ambient fields
 * appear also depends on the selected ambient mode.
 */
using PemibjgzHEPKQPsVVM;
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixEnvironment))]
    public class DorranixEnvironmentEditor : DorranixCustomEditor<DorranixEnvironment>
    {
        /// <summary>
        /// Cached property handles filled in OnEnable. OnInspectorGUI depends on OnEnable having
        /// run first, because until then every handle is null.
        /// </summary>
        private SerializedProperty _setOnAwake;
        private SerializedProperty _applySkybox;
        private SerializedProperty _skybox;
        private SerializedProperty _applySunSource;
        private SerializedProperty _sunSource;
        private SerializedProperty _applyEnvironmentLighting;
        private SerializedProperty _ambientMode;
        private SerializedProperty _ambientIntensity;
        private SerializedProperty _ambientLightColor;
        private SerializedProperty _ambientSkyColor;
        private SerializedProperty _ambientEquatorColor;
        private SerializedProperty _ambientGroundColor;

        public override void OnEnable()
        {
            base.OnEnable();
            // Property paths come from the aa.ý lookup instead of literals. FindProperty returns
            // null when a path matches no serialized field.
            _setOnAwake = serializedObject.FindProperty(aa.ý.ö());
            _applySkybox = serializedObject.FindProperty(aa.ý.І());
            _skybox = serializedObject.FindProperty(aa.ý.义());
            _applySunSource = serializedObject.FindProperty(aa.ý.子());
            _sunSource = serializedObject.FindProperty(aa.ý.η());
            _applyEnvironmentLighting = serializedObject.FindProperty(aa.ý.d());
            _ambientMode = serializedObject.FindProperty(aa.ý.Ш());
            _ambientIntensity = serializedObject.FindProperty(aa.ý.那());
            _ambientLightColor = serializedObject.FindProperty(aa.ý.方());
            _ambientSkyColor = serializedObject.FindProperty(aa.ý.つ());
            _ambientEquatorColor = serializedObject.FindProperty(aa.ý.コ());
            _ambientGroundColor = serializedObject.FindProperty(aa.ý.Ε());
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        public override void OnInspectorGUI()
        {
            // Update runs before any boolValue is read, so the toggles match the target's current
            // state, including after undo or edits from another inspector.
            serializedObject.Update();
            DrawColoredHeader(aa.ý.т());
            EditorGUILayout.Space();
            EditorGUILayout.PropertyField(_setOnAwake);
            EditorGUILayout.Space();
            EditorGUILayout.PropertyField(_applySkybox);
            // Turning the toggle off only hides the skybox field; the stored skybox value is kept
            // and not cleared.
            if (_applySkybox.boolValue)
            {
                EditorGUILayout.PropertyField(_skybox);
            }
            EditorGUILayout.Space();
            EditorGUILayout.PropertyField(_applySunSource);
            if (_applySunSource.boolValue)
            {
                EditorGUILayout.PropertyField(_sunSource);
            }
            EditorGUILayout.Space();
            EditorGUILayout.PropertyField(_applyEnvironmentLighting);
            if (_applyEnvironmentLighting.boolValue)
            {
                EditorGUILayout.PropertyField(_ambientMode);

                // enumValueFlag gives the raw stored value, which is cast straight to AmbientMode.
                // A value outside the three handled cases matches no case, so no ambient detail
                // fields are drawn.
                var ambientMode = (Bridge.Components.AmbientMode)_ambientMode.enumValueFlag;

                switch (ambientMode)
                {
                    case Bridge.Components.AmbientMode.Skybox:
                        // Skybox mode exposes only the intensity; the single light colour is shown
                        // only in Color mode.
                        EditorGUILayout.PropertyField(_ambientIntensity);
                        break;
                    case Bridge.Components.AmbientMode.Gradient:
                        {
                            EditorGUILayout.PropertyField(_ambientSkyColor);
                            EditorGUILayout.PropertyField(_ambientEquatorColor);
                            EditorGUILayout.PropertyField(_ambientGroundColor);
                        }
                        break;
                    case Bridge.Components.AmbientMode.Color:
                        {
                            EditorGUILayout.PropertyField(_ambientLightColor);
                        }
                        break;
                }
            }
            // Writes every edit made above back to the target and records it for undo.
            serializedObject.ApplyModifiedProperties();
        }
    }
}
