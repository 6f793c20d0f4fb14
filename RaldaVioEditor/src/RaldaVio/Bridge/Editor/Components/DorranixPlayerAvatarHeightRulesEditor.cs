/*
 * Draws the inspector and scene handles for avatar height rules. It shows a global XR height with
 * its toggle, then a list of boxes that can each set their own XR height. DrawAreas edits the list
 * in place. DrawGizmo gives the same list to the base area drawing, and SetArea stores scene-view
 * moves back into it.
 */
using System.Collections.Generic;
using PemibjgzHEPKQPsVVM;
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixPlayerAvatarHeightRules))]
    public class DorranixPlayerAvatarHeightRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerAvatarHeightRules>
    {
        private void DrawAreas(string title, List<DorranixPlayerAvatarHeightRules.AvatarHeightArea> areas)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (var i = 0; i < areas.Count; i++)
            {
                EditorGUILayout.BeginVertical(aa.ý.Q());

                var area = areas[i];
                area.Area.Pos = EditorGUILayout.Vector3Field(aa.ý.ア(), area.Area.Pos);
                // Size passes through Area.ClampSize before it is stored, so a typed value is
                // limited by that helper rather than kept as entered.
                area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(aa.ý.现(), area.Area.Size));

                area.ApplyHeight = EditorGUILayout.Toggle(aa.ý.中(), area.ApplyHeight);

                // The XR slider appears only while the entry applies a height. Slider returns
                // values kept between MIN_HEIGHT and MAX_HEIGHT.
                if (area.ApplyHeight)
                    area.XRHeight = EditorGUILayout.Slider(aa.ý.ë(), area.XRHeight, DorranixPlayerAvatarHeightRules.MIN_HEIGHT, DorranixPlayerAvatarHeightRules.MAX_HEIGHT);

                // Writes the edited copy back into the list. If the element is a value type,
                // skipping this would lose every edit made above.
                areas[i] = area;

                DrawEditRemoveRow(i, () => areas.RemoveAt(i));

                EditorGUILayout.EndVertical();

                GUILayout.Space(5);
            }

            EditorGuiHelpers.DrawAddButton(() => areas.Add(DorranixPlayerAvatarHeightRules.AvatarHeightArea.Default()));
        }

        public override void OnInspectorGUI()
        {
            DrawColoredHeader(aa.ý.ч());

            _show = DrawBeginSection(aa.ý.É(), _show);

            _target.SetGlobalApplyHeight(
                EditorGUILayout.Toggle(aa.ý.Ν(), _target.GlobalApplyHeight));

            if (_target.GlobalApplyHeight)
            {
                _target.SetGlobalXRHeight(
                    EditorGUILayout.Slider(aa.ý.И(), _target.GlobalXRHeight, DorranixPlayerAvatarHeightRules.MIN_HEIGHT, DorranixPlayerAvatarHeightRules.MAX_HEIGHT));
            }

            GUILayout.Space(5);

            DrawAreas(aa.ý.样(), _target.Areas);

            EditorGUILayout.EndVertical();

            base.OnInspectorGUI();
        }

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, aa.ý.É(), SetArea);
        }

        private void SetArea(int index, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[index];

            // Rebuilds the entry from the new box but keeps ApplyHeight, NonXRHeight and XRHeight,
            // so a scene drag changes only position and size.
            _target.Areas[index] = new DorranixPlayerAvatarHeightRules.AvatarHeightArea(pos, size, area.ApplyHeight,
                area.NonXRHeight, area.XRHeight);
        }
    }
}
