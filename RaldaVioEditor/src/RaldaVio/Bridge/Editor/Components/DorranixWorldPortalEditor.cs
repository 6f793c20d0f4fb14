/*
 * Draws the Unity inspector and scene handles for a world portal component. It has an
 * area-transition section with an areas table and a toggle that hides the portal gizmo, plus a
 * world section showing the id, the name, an optional preview image and a button that opens an
 * item selection window. The hide toggle depends on area mode: the gizmo stays hidden only while
 * area transition is enabled and at least one area exists. OnDisable closes any open selection
 * window and destroys the preview texture.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixWorldPortal))]
    public partial class DorranixWorldPortalEditor : DorranixAreasEditorBase<DorranixWorldPortal>
    {
        private const    string  WORLD_ID_PROPERTY   = "_worldId";
        private const    string  WORLD_NAME_PROPERTY = "_worldName";
        private const    float   PORTAL_GIZMO_RADIUS = 0.65f;
        private readonly Vector3 _defaultAreaSize        = new Vector3(3, 3, 3);
        private readonly Color   _portalColor;
        /// <summary>
        /// Editor-owned texture; it must be destroyed explicitly in clearPreviewTexture, or it
        /// stays in memory after the inspector closes.
        /// </summary>
        private          Texture2D _previewTexture;
        private          bool      _isWorldMissing;

        public DorranixWorldPortalEditor() { _portalColor = Color.cyan; }

        private void drawAreasSettings()
        {
            // The vertical group opened here is closed by EndVertical at the end of this method,
            // even when drawWorldPortalUi returns early.
            _show = DrawBeginSection("Area Transition", _show);
            _target.SetAreaTransitionState(EditorGUILayout.Toggle("Enable area transition", _target.IsAreaTransitionEnabled));

            if (_target.IsAreaTransitionEnabled)
            {
                EditorGUILayout.HelpBox("Area transition is active; the areas below act as portal triggers.", MessageType.Info);
                DrawAreasTable("Areas", _target.Areas, getDefaultArea);
            }

            drawWorldPortalUi();
            EditorGUILayout.EndVertical();
        }

        private void drawWorldPortalUi()
        {
            // False whenever area transition is off, even if the list still holds areas.
            var hasAreas = _target.IsAreaTransitionEnabled && _target.Areas != null && _target.Areas.Count > 0;
            EditorGUILayout.Space(5);

            // The toggle is locked while there are no areas, unless it is already on, so a hidden
            // state can still be switched off by hand.
            using (new EditorGUI.DisabledScope(!hasAreas && !_target.IsPortalHidden))
            {
                _target.SetPortalHiddenState(EditorGUILayout.Toggle("Hide portal gizmo", _target.IsPortalHidden));
            }

            // For example, if the last area is removed while the gizmo is hidden, the flag is
            // cleared here and a warning shows for this redraw.
            if (!hasAreas && _target.IsPortalHidden)
            {
                _target.SetPortalHiddenState(false);
                EditorGUILayout.HelpBox("Area mode has no areas, so Hide portal gizmo was restored automatically.", MessageType.Warning);
                return;
            }

            if (!hasAreas)
            {
                EditorGUILayout.HelpBox("Define at least one area to use custom portal layouts.", MessageType.Info);
                return;
            }

            if (_target.IsPortalHidden)
            {
                EditorGUILayout.HelpBox("Area mode uses the area triggers as the portal entry points; the gizmo is hidden.", MessageType.Info);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            closeSelectorWindow();
            clearPreviewTexture();
        }

        private void closeSelectorWindow()
        {
            // GetWindow would create a window if none were open, so this check keeps a close from
            // first opening one.
            if (!EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>()) { return; }

            var window = EditorWindow.GetWindow<DorranixItemsSelectionEditorWindow>();
            if (window != null) { window.Close(); }
        }

        private void clearPreviewTexture()
        {
            if (_previewTexture == null) { return; }

            // Editor code runs outside play mode, where Destroy is not permitted, so
            // DestroyImmediate is used; the field is then nulled so the preview is not drawn from
            // a destroyed texture.
            DestroyImmediate(_previewTexture);
            _previewTexture = null;
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
            base.Init();
        }

        private void drawGizmos()
        {
            var position = _target.transform.position;
            // The previous handle colour is saved and restored afterwards, so handles drawn later
            // keep their own colour.
            var color    = Handles.color;
            Handles.color = _portalColor;
            // Three discs in perpendicular planes outline a sphere of radius 0.65 around the
            // portal.
            Handles.DrawWireDisc(position, Vector3.up,      PORTAL_GIZMO_RADIUS);
            Handles.DrawWireDisc(position, Vector3.forward, PORTAL_GIZMO_RADIUS);
            Handles.DrawWireDisc(position, Vector3.right,   PORTAL_GIZMO_RADIUS);
            Handles.color = color;
            var label = string.IsNullOrEmpty(_target.WorldName) ? "Unnamed portal" : _target.WorldName;
            if (_target.IsPortalHidden) { label += " (hidden)"; }

            Handles.Label(position + Vector3.up * 0.95f, label);
        }

        /// <summary>
        /// Factory for new rows in the areas table: a 3×3×3 area at the portal's current position.
        /// </summary>
        private Area getDefaultArea() { return new Area(_target.transform.position, _defaultAreaSize); }

        public override void OnEnable()
        {
            base.OnEnable();
            restorePreviewTexture();
            restoreSelectorSelection();
        }

        private void invokeItemSelectMapSelector(string label)
        {
            if (!GUILayout.Button(label, GUILayout.Height(30f))) { return; }

            var worldId = string.Empty;
            // An id of 42 is passed as "42"; zero or a negative id is passed as an empty string
            // instead.
            if (_target.WorldId > 0) { worldId = _target.WorldId.ToString(); }

            DorranixItemsSelectionEditorWindow.GetWindow().OpenOption(5, DorranixInventoryItemType.Custom, worldId, false, onItemSelect);
        }

        private void drawWorldPreview()
        {
            DorranixGUICommon.BeginSection("World");
            EditorGUILayout.LabelField(WORLD_ID_LABEL, _target.WorldId.ToString());
            EditorGUILayout.Space(5);
            EditorGUILayout.LabelField("World Name",       string.IsNullOrEmpty(_target.WorldName) ? "Missing Name" : _target.WorldName);

            if (_previewTexture != null)
            {
                EditorGUILayout.Space(5);
                // A 100-pixel-high row is reserved, and the texture fills the space left of it
                // after the "Preview" prefix label.
                GUI.Label(EditorGUI.PrefixLabel(EditorGUILayout.GetControlRect(true, 100f), new GUIContent("Preview")), _previewTexture);
            }

            EditorGUILayout.Space(5);
            invokeItemSelectMapSelector("World ID");

            DorranixGUICommon.EndSection();
        }
    }
}
