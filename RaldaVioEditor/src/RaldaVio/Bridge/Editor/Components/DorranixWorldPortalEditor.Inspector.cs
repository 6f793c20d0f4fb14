/*
 * Draws the portal's header, its world preview with a warning when the world is missing, and its
 * area settings, and in the scene view its areas and gizmos. The preview is loaded by world id as
 * a Custom item, and the answer sets the missing flag and the texture. An open selection window is
 * rebound to onItemSelect, which writes the chosen world through the serialized object and reloads
 * the preview.
 */
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using RaldaVio.SDK.Editor.Controllers;
using RaldaVio.SDK.Managers;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public partial class DorranixWorldPortalEditor
    {
        private const string WORLD_ID_LABEL = "World ID";

        public override void OnInspectorGUI()
        {
            // nameof gives DorranixWorldPortal, so the header reads WorldPortal.
            DrawColoredHeader(nameof(DorranixWorldPortal).Replace("Dorranix", ""));
            drawWorldPreview();
            if (_isWorldMissing)
            {
                EditorGUILayout.HelpBox("The selected world was not found on the server.", MessageType.Warning);
            }

            drawAreasSettings();
            base.OnInspectorGUI();
        }

        /// <summary>
        /// Draws the areas with their handles while area transition is on, then the portal's discs
        /// and label.
        /// </summary>
        protected override void DrawGizmo(SceneView view)
        {
            if (_target.IsAreaTransitionEnabled)
            {
                DrawArea(_target.Areas, _portalColor, "Portal Area", _target.UpdateArea);
            }

            drawGizmos();
        }

        /// <summary>
        /// A world's preview id is its own id, as for every item listed without tabs.
        /// </summary>
        private void restorePreviewTexture()
        {
            // Clearing first keeps an earlier world's preview from staying when the id is unset or
            // the load fails.
            clearPreviewTexture();
            _isWorldMissing = false;
            if (_target.WorldId <= 0) { return; }

            NetworkManager.TryLoadBundlePreview(
                ServicesEditor.GetUploadedItemPreview(DorranixInventoryItemType.Custom, _target.WorldId.ToString()),
                response =>
                {
                    // Any answer other than success counts as missing, including a server that
                    // gave no answer. The explicit conversion reads the response's Status.
                    _isWorldMissing = (ResponseStatus)response != ResponseStatus.SUCCESSFUL;
                    if (!_isWorldMissing)
                    {
                        // LoadImage resizes the 1x1 texture to the image it reads.
                        _previewTexture = new Texture2D(1, 1);
                        ImageConversion.LoadImage(_previewTexture, response.RawData);
                    }

                    Repaint();
                });
        }

        /// <summary>
        /// A selector that is still open reports to this editor from now on, with this portal's
        /// world selected.
        /// </summary>
        private void restoreSelectorSelection()
        {
            if (!EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>() || DorranixItemsSelectionEditorWindow.Instance == null) { return; }

            // A world id of 0 or less is passed as an empty id, while 17 is passed as "17".
            var worldId = _target.WorldId > 0 ? _target.WorldId.ToString() : string.Empty;
            DorranixItemsSelectionEditorWindow.Instance.OpenOption(5, DorranixInventoryItemType.Custom, worldId, false, onItemSelect);
        }

        private void onItemSelect(DorranixInventoryItemType itemType, string itemId, string previewId, string bundleId, string itemName)
        {
            // A failed parse leaves worldId at 0, which clears the world and makes
            // restorePreviewTexture skip the request.
            int.TryParse(itemId, out var worldId);
            // Update comes first so the write starts from the target's current values.
            // ApplyModifiedProperties then stores both fields with undo.
            serializedObject.Update();
            serializedObject.FindProperty(WORLD_ID_PROPERTY).intValue = worldId;
            serializedObject.FindProperty(WORLD_NAME_PROPERTY).stringValue = itemName;
            serializedObject.ApplyModifiedProperties();
            restorePreviewTexture();
        }
    }
}
