/*
 * Shows the tip jar's size fields, the scene's config and one status line, and outlines the jar in
 * the scene view. Refresh finds the config, clears the last error, raises the loading flag and
 * sends the validation request. NetworkManager hands the answers to the class's response handlers
 * on a later editor update, so the loading line shows in between.
 */
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Request;
using RaldaVio.SDK.Configs;
using RaldaVio.SDK.Controllers;
using RaldaVio.SDK.Managers;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public partial class DorranixTipJarEditor
    {
        public override void OnInspectorGUI()
        {
            base.OnInspectorGUI();
            DrawColoredHeader("Tip Jar");

            EditorGUILayout.PropertyField(serializedObject.FindProperty(nameof(DorranixTipJar.Width)));
            EditorGUILayout.PropertyField(serializedObject.FindProperty(nameof(DorranixTipJar.Height)));
            serializedObject.ApplyModifiedProperties();

            // The field's return value is discarded, so it only displays the config found by the
            // last refresh.
            EditorGUILayout.ObjectField("World SDK Config", _worldSDKConfig, typeof(WorldSDKConfig), true);

            // The server's validation error is shown before any usage issue.
            if (_infoIsLoading)
                EditorGUILayout.HelpBox("Loading tip jar info...", MessageType.Info);
            else if (!string.IsNullOrEmpty(_validationError))
                EditorGUILayout.HelpBox(_validationError, MessageType.Error);
            else if (_tipJarIssue != null)
                EditorGUILayout.HelpBox($"{_tipJarIssue.Title}: {_tipJarIssue.Message}", MessageType.Warning);

            if (GUILayout.Button("Refresh"))
                RefreshWithWait();
        }

        /// <summary>
        /// Outlines the jar's Width x Height upright from its position.
        /// </summary>
        private void OnSceneGui(SceneView sceneView)
        {
            if (_target == null)
                return;

            var matrix = Handles.matrix;
            // Drawing in the jar's local frame makes the outline turn with the jar, and a scale of
            // one ignores the object's scale.
            Handles.matrix = Matrix4x4.TRS(_target.transform.position, _target.transform.rotation, Vector3.one);
            // The rectangle is centred across the position and stands on it. Width 1 and Height 2
            // span x from -0.5 to 0.5 and y from 0 to 2, and the clear fill leaves only the
            // outline.
            Handles.DrawSolidRectangleWithOutline(new Rect(-_target.Width / 2f, 0f, _target.Width, _target.Height),
                Color.clear, Color.darkBlue);
            // Restoring the matrix keeps later handles in world space.
            Handles.matrix = matrix;
        }

        /// <summary>
        /// Finds the scene's config and asks the server to validate its world; the answer chains to
        /// the usage request, and loading shows until that one ends.
        /// </summary>
        private void RefreshWithWait()
        {
            _worldSDKConfig = GetWorldSdkConfig();
            // Without a config nothing is sent, and the previous error and loading state stay as
            // they were.
            if (_worldSDKConfig == null)
                return;

            _validationError = null;
            _infoIsLoading = true;
            NetworkManager.CreateGetRequest(ApiEndpoints.TipJarValidation(_worldSDKConfig.WorldId), OnTipJarResponse,
                DataController.Token);
        }

        private void RequestTipJarInfo()
        {
            // Uses the config found by RefreshWithWait, so it has to run after that call has found
            // one.
            NetworkManager.CreateGetRequest(ApiEndpoints.TipJarInfo(_worldSDKConfig.WorldId), OnTipJarInfoResponse,
                DataController.Token);
        }
    }
}
