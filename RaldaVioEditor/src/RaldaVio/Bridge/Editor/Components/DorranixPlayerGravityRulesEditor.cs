/*
 * Inspector and scene gizmos for DorranixPlayerGravityRules: a foldable section sets two global
 * gravity percentages and edits a list of gravity areas, each with its own box and its own XR and
 * non-XR percentages. DrawAreas lets the list be edited in place, with add and remove buttons,
 * while DrawGizmo shows green scene handles whose edits come back through UpdateArea.
 */
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;
using static RaldaVio.Bridge.Components.DorranixPlayerGravityRules;

namespace RaldaVio.Bridge.Editor.Components
{
	[CustomEditor(typeof(DorranixPlayerGravityRules))]
	public class DorranixPlayerGravityRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerGravityRules>
	{
		public override void OnInspectorGUI()
		{
			DrawColoredHeader(string.Empty);
			_show = DrawBeginSection("GravityArea", _show);
			// Both global values are percentages the slider keeps within 0 to 1000.
			_target.SetGlobalNonXRGravity(DorranixGUICommon.PercentSlider("GlobalNonXRGravity", _target.GlobalNonXRGravity, 0, 1000));
			_target.SetGlobalXRGravity(DorranixGUICommon.PercentSlider("GlobalXRGravity", _target.GlobalXRGravity, 0, 1000));
			GUILayout.Space(5);
			DrawAreas("GravityAreas", _target.Areas);
			EditorGUILayout.EndVertical();
			base.OnInspectorGUI();
		}

        private void DrawAreas(string name, List<GravityArea> areas)
		{
			EditorGUILayout.LabelField(name, EditorStyles.miniBoldLabel);
			for (var i = 0; i < areas.Count; i++)
			{
				EditorGUILayout.BeginVertical(EditorResources.SectionBoxStyle());
				// Each entry is read into a local, edited field by field, then stored again.
				var area = areas[i];
				area.Area.Pos = EditorGUILayout.Vector3Field("Position", area.Area.Pos);
				// Size goes through Area.ClampSize before it is kept.
				area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field("Size", area.Area.Size));
				area.NonXRGravity = DorranixGUICommon.PercentSlider("NonXRGravity", area.NonXRGravity, 0, 1000);
				area.XRGravity = DorranixGUICommon.PercentSlider("XRGravity", area.XRGravity, 0, 1000);
				// Writes the edited copy back into the same slot of the list.
				areas[i] = area;

				// Passes the row index and a callback that removes entry i from the list.
				DrawEditRemoveRow(i, () =>
				{
					areas.RemoveAt(i);
				});

				EditorGUILayout.EndVertical();

				GUILayout.Space(5);
			}

			// New entries start from GravityArea.Default().
			EditorGuiHelpers.DrawAddButton(() => areas.Add(GravityArea.Default()));
		}

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, "GravityArea", UpdateArea);
        }

        private void UpdateArea(int index, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[index];
            // Builds a new entry from the handle's position and size while keeping the old entry's
            // two gravity percentages.
            _target.Areas[index] = new GravityArea(pos, size, area.NonXRGravity, area.XRGravity);
        }
    }
}
