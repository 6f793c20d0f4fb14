using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
	/// <summary>
	/// Inspector and scene gizmos for DorranixPlayerFlyRules: a foldable section holds a toggle
	/// that disables fly mode, its areas are listed only while the toggle is on, and green scene
	/// handles feed edited positions and sizes back through UpdateFly.
	/// </summary>
	[CustomEditor(typeof(DorranixPlayerFlyRules))]
	public class DorranixPlayerFlyRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerFlyRules>
	{
		public override void OnInspectorGUI()
		{
			DrawColoredHeader(string.Empty);
			_show = DrawBeginSection("DisableFlyModeArea", _show);
			_target.SetDisableFlyModeState(EditorGUILayout.Toggle("DisableFlyMode", _target.DisableFlyMode));
			if(_target.DisableFlyMode)
				DrawAreasTable("DisableFlyModeAreas", _target.Areas);
			EditorGUILayout.EndVertical();
			base.OnInspectorGUI();
        }

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, "DisableFlyModeArea", UpdateFly);
        }

        private void UpdateFly(int idx, Vector3 pos, Vector3 size)
        {
			// Replaces the whole entry at idx with a new Area built from the handle's values.
			_target.Areas[idx] = new Area(pos, size);
        }
	}
}
