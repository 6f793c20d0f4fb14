/*
 * Draws the inspector and scene handles for glide rules. These are a toggle that disables gliding,
 * a global speed shown only while gliding is allowed, and a list of boxes that each carry a speed.
 * DrawAreas edits entries and writes them back, and DrawGizmo hands the list to the base area
 * drawing with SetArea storing scene-view edits.
 */
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using PemibjgzHEPKQPsVVM;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixPlayerGlideRules))]
    public class DorranixPlayerGlideRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerGlideRules>
    {
        private void DrawAreas(string title, List<DorranixPlayerGlideRules.GlideArea> areas)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (var i = 0; i < areas.Count; i++)
            {
                EditorGUILayout.BeginVertical(aa.ý.Q());

                var area = areas[i];
                area.Area.Pos = EditorGUILayout.Vector3Field(aa.ý.ア(), area.Area.Pos);
                area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(aa.ý.现(), area.Area.Size));
                // Speed is edited as a percentage bounded by 0 and 1000.
                area.Speed = DorranixGUICommon.PercentSlider(aa.ý.キ(), area.Speed, 0, 1000);

                areas[i] = area;

                DrawEditRemoveRow(i, () => areas.RemoveAt(i));

                EditorGUILayout.EndVertical();

                GUILayout.Space(5);
            }

            EditorGuiHelpers.DrawAddButton(() => areas.Add(DorranixPlayerGlideRules.GlideArea.Default()));
        }

        public override void OnInspectorGUI()
        {
            DrawColoredHeader(aa.ý.工());

            _show = DrawBeginSection(aa.ý.Ö(), _show);

            _target.SetDisableGlideState(
                EditorGUILayout.Toggle(aa.ý.하(), _target.DisableGlide));

            // While gliding is disabled the global speed slider is hidden, and its stored value is
            // left as it was.
            if (!_target.DisableGlide)
                _target.SetGlobalSpeed(DorranixGUICommon.PercentSlider(aa.ý.同(), _target.GlobalSpeed, 0, 1000));

            GUILayout.Space(5);

            // The boxes are drawn in either state; only their heading follows DisableGlide.
            DrawAreas(_target.DisableGlide ? aa.ý.大() : aa.ý.Τ(), _target.Areas);

            EditorGUILayout.EndVertical();

            base.OnInspectorGUI();
        }

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, aa.ý.Ö(), SetArea);
        }

        private void SetArea(int index, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[index];

            // Keeps the entry's Speed and takes only the new position and size from the scene
            // handle.
            _target.Areas[index] = new DorranixPlayerGlideRules.GlideArea(pos, size, area.Speed);
        }
    }
}
