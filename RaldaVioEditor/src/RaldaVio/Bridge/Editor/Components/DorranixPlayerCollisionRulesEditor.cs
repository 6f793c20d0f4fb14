/*
 * Inspector and scene gizmos for DorranixPlayerCollisionRules: a foldable section holds a toggle
 * that turns player collision off, the area list appears only while it is on, and green scene
 * handles write moved or resized areas back through UpdateCollision.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixPlayerCollisionRules))]
	public class DorranixPlayerCollisionRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerCollisionRules>
	{
		public override void OnInspectorGUI()
		{
            DrawColoredHeader(string.Empty);
			_show = DrawBeginSection("DisableCollisionArea", _show);
			// The toggle reads DisableCollision and passes the result to the setter on every pass.
			_target.SetDisableCollisionState(EditorGUILayout.Toggle("DisablePlayerCollision", _target.DisableCollision));
			if(_target.DisableCollision)
				DrawAreasTable("DisableCollisionAreas", _target.Areas);
			EditorGUILayout.EndVertical();
			base.OnInspectorGUI();
		}

		protected override void DrawGizmo(SceneView view)
		{
			DrawArea(_target.Areas, Color.green, "DisableCollisionArea", UpdateCollision);
		}

		private void UpdateCollision(int index, Vector3 pos, Vector3 size)
		{
			_target.Areas[index] = new Area(pos, size);
		}
	}
}
