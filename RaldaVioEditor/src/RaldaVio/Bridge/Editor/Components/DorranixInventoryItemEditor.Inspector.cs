/*
 * Shows an item's name and id, or a notice when none is chosen, along with its preview, its size
 * fields and a button that opens the selection window. The window reports the choice through
 * OnItemSelected, which writes it to the target. It then reruns Initialize and InitializeItem so
 * the notice and the preview follow the new id.
 */
using RaldaVio.Bridge.Components;
using RaldaVio.SDK.Editor.Controllers;
using RaldaVio.SDK.Managers;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public partial class DorranixInventoryItemEditor<T>
    {
        /// <summary>
        /// An item without an id has not been chosen yet.
        /// </summary>
        private void Initialize()
        {
            // A null or empty id counts as no item. This both hides the name and id and stops
            // InitializeItem from sending a request.
            _notExisted = string.IsNullOrEmpty(_target.Id);
        }

        /// <summary>
        /// Requests the chosen item's preview; OnPreviewLoaded takes the answer.
        /// </summary>
        protected void InitializeItem()
        {
            if (_notExisted)
                return;
            NetworkManager.TryLoadBundlePreview(ServicesEditor.GetUploadedItemPreview(_target.ItemType, _target.PreviewId), OnPreviewLoaded);
        }

        public override void OnInspectorGUI()
        {
            // Replace removes every Dorranix in the type name, so DorranixInventoryItem would
            // appear as InventoryItem.
            DrawColoredHeader(_target.GetType().Name.Replace("Dorranix", ""));
            if (_notExisted)
            {
                EditorGUILayout.HelpBox("No item selected.", MessageType.Info);
            }
            else
            {
                EditorGUILayout.LabelField("Name", _target.Name);
                EditorGUILayout.LabelField("Id", _target.Id);
            }

            if (_previewTexture != null)
                GUI.Label(EditorGUI.PrefixLabel(EditorGUILayout.GetControlRect(true, 100f), new GUIContent("Preview")), _previewTexture);

            _target.Width = EditorGUILayout.FloatField("Width", _target.Width);
            _target.Height = EditorGUILayout.FloatField("Height", _target.Height);
            if (GUILayout.Button("Select Item", GUILayout.Height(30f)))
                DorranixItemsSelectionEditorWindow.GetWindow().OpenOption(_target.Category, _target.ItemType, _target.Id, OnItemSelected);
            base.OnInspectorGUI();
        }

        private void OnItemSelected(DorranixInventoryItemType itemType, string itemId, string previewId, string bundleId, string itemName)
        {
            // Recording before the writes lets a single undo restore all five fields. The item
            // name is used as the undo label.
            Undo.RecordObject(_target, itemName);
            _target.ItemType = itemType;
            _target.Id = itemId;
            _target.PreviewId = previewId;
            _target.BundleId = bundleId;
            _target.Name = itemName;
            EditorUtility.SetDirty(_target);
            // Initialize must come first so that InitializeItem sees the _notExisted value for the
            // new id.
            Initialize();
            InitializeItem();
        }

        /// <summary>
        /// Outlines the item's width and height, standing on its position.
        /// </summary>
        private void OnSceneGUI(SceneView view)
        {
            var position = _target.transform.position;
            // DrawWireCube is centred on its point, so the box is raised by half the height. With
            // Height 2 it spans from the position up to 2 units above it, with no depth.
            Handles.DrawWireCube(position + Vector3.up * (_target.Height * 0.5f), new Vector3(_target.Width, _target.Height, 0f));
        }
    }
}
