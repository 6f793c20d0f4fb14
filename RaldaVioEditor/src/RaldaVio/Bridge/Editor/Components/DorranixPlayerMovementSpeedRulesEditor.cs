/*
 * Draws a custom inspector for the movement speed rules and lets scene handles move its areas.
 * OnInspectorGUI writes three global speeds through the target's setters, then ShowAreas edits
 * each area entry in place and adds or removes entries. DrawGizmo hands the same area list to
 * DrawArea with SetArea as the callback. Moving or resizing an area in the scene therefore
 * rebuilds that entry while keeping its speeds.
 */
using UnityEditor;
using UnityEngine;
using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.Editor.Components {
    /// <summary>
    /// Inspector for DorranixPlayerMovementSpeedRules: three global speeds, then an editable list
    /// of box areas with their own speeds.
    /// </summary>
    [CustomEditor(typeof(DorranixPlayerMovementSpeedRules))]
    public class DorranixPlayerMovementSpeedRulesEditor :
        DorranixPlayerRulesEditorBase<DorranixPlayerMovementSpeedRules> {

        public override void OnInspectorGUI() {
            DrawColoredHeader("Movement Speed");
            // The returned flag is kept in _show across repaints. The section opened here is
            // closed by the EndVertical below, which has no BeginVertical of its own in this
            // method.
            _show = DrawBeginSection("Areas", _show);

            // Each slider clamps to 0 through 1000. The result is written back through the setter
            // on every repaint, whether or not the value changed.
            _target.SetGlobalNonXRSpeed(
                EditorGUILayout.Slider("Non-XR Speed", _target.GlobalNonXRSpeed,
                    0f, 1000f));

            _target.SetGlobalLocomotionSpeed(
                EditorGUILayout.Slider("Locomotion Speed", _target.GlobalLocomotionSpeed,
                    0f, 1000f));

            _target.SetGlobalNonXRSprintSpeed(
                EditorGUILayout.Slider("Non-XR Sprint Speed", _target.GlobalNonXRSprintSpeed,
                    0f, 1000f));

            GUILayout.Space(5f);

            ShowAreas("Enabled", _target.Areas);

            EditorGUILayout.EndVertical();

            base.OnInspectorGUI();
        }

        private void ShowAreas(string txt, System.Collections.Generic.List<DorranixPlayerMovementSpeedRules.MovementSpeedArea> areas) {
            void AddArea() {
                areas.Add(DorranixPlayerMovementSpeedRules.MovementSpeedArea.Default());
            }

            EditorGUILayout.LabelField(txt, EditorStyles.miniBoldLabel);
            for (var i = 0; i < areas.Count; ++i) {
                var area = areas[i];

                EditorGUILayout.BeginVertical(EditorResources.SectionBoxStyle());
                area.Area.Pos = EditorGUILayout.Vector3Field("AreaPos", area.Area.Pos);
                // The typed size passes through Area.ClampSize before it is stored, so that rule
                // limits it rather than the field.
                area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field("AreaSize", area.Area.Size));
                area.NonXRSpeed = EditorGUILayout.Slider("Non-XR Speed", area.NonXRSpeed,
                    0f, 1000f);
                area.LocomotionSpeed = EditorGUILayout.Slider("Locomotion Speed", area.LocomotionSpeed,
                    0f, 1000f);
                area.NonXRSprintSpeed = EditorGUILayout.Slider("Non-XR Sprint Speed", area.NonXRSprintSpeed,
                    0f, 1000f);
                // area is a local copy. Storing it back at index i is what keeps the edits if the
                // entry type is a value type.
                areas[i] = area;

                DrawEditRemoveRow(i, () => { areas.RemoveAt(i); });

                EditorGUILayout.EndVertical();
                GUILayout.Space(5f);
            }

            EditorGuiHelpers.DrawAddButton(AddArea);
        }

        protected override void DrawGizmo(SceneView view)
        {
            // SetArea fits the callback shape DrawArea takes: an index plus a new position and
            // size.
            DrawArea(_target.Areas, Color.green, "Areas", SetArea);
        }

        private void SetArea(int i, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[i];

            // Rebuilds the entry from the new box and its current three speeds, so moving a handle
            // never resets them.
            _target.Areas[i] = new DorranixPlayerMovementSpeedRules.MovementSpeedArea(pos, size,
                area.NonXRSpeed, area.LocomotionSpeed, area.NonXRSprintSpeed);
        }
    }
}
