/*
 * Shared inspector base for inventory item components; its base editor type is
 * DorranixInventoryItem whatever T is. While enabled it subscribes OnSceneGUI to the scene view
 * and runs Initialize. OnDisable, Cleanup and Deactivate each remove that subscription and close
 * any open item selection window. OnPreviewLoaded turns the raw bytes of a successful response
 * into the preview texture.
 */
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using PemibjgzHEPKQPsVVM;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public partial class DorranixInventoryItemEditor<T> : DorranixCustomEditor<DorranixInventoryItem> where T : class
    {
        /// <summary>
        /// Owned by this editor, so OnPreviewLoaded destroys the previous texture before assigning
        /// a new one.
        /// </summary>
        protected Texture2D _previewTexture;
        protected bool _notExisted;

        public void OnDisable()
        {
            SceneView.duringSceneGui -= OnSceneGUI;
            // HasOpenInstances is checked first because GetWindow would otherwise create and show
            // a new window only for it to be closed.
            if (EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>())
            {
                var window = EditorWindow.GetWindow<DorranixItemsSelectionEditorWindow>();

                if (window != null)
                    window.Close();
            }
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            SceneView.duringSceneGui += OnSceneGUI;
            Initialize();            
        }

        public void Cleanup()
        {
            SceneView.duringSceneGui -= OnSceneGUI;
            if (EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>())
            {
                var window = EditorWindow.GetWindow<DorranixItemsSelectionEditorWindow>();

                if (window != null)
                    window.Close();
            }
        }

        private void OnPreviewLoaded(ResponseObject response)
        {
            switch (response.Status)
            {
                // A failed load is only logged; the current preview texture stays in place.
                case ResponseStatus.FAILED:
                    Debug.LogError($"{aa.ý.ち()}{response?.Error?.GetLogMessage()}");
                    break;
                case ResponseStatus.SUCCESSFUL:
                    // The old texture is destroyed first so that repeated loads leave no orphaned
                    // Texture2D behind. The 1x1 size is temporary, because LoadImage resizes the
                    // texture to the decoded image.
                    if (_previewTexture != null)
                        DestroyImmediate(_previewTexture);
                    _previewTexture = new Texture2D(1, 1);
                    ImageConversion.LoadImage(_previewTexture, response.RawData);
                    // Repaint shows the new preview right away instead of waiting for the next GUI
                    // event.
                    Repaint();
                    break;
                default:
                    break;
            }
        }

        public void Deactivate()
        {
            SceneView.duringSceneGui -= OnSceneGUI;
            if (EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>())
            {
                var window = EditorWindow.GetWindow<DorranixItemsSelectionEditorWindow>();

                if (window != null)
                    window.Close();
            }
        }
    }
}
