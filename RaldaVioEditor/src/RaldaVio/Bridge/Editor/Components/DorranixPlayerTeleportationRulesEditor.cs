/*
 * Draws a custom inspector for the teleportation rules and lets scene handles move its areas. A
 * toggle switches teleportation off. While teleportation is on, global distance, cooldown and ray
 * gradient are edited through the target's setters. ShowAreas then edits, adds and removes
 * per-area overrides, labelled Disabled or Enabled to match the toggle. DrawGizmo passes the area
 * list to DrawArea with SetArea, which rebuilds an entry after its box is moved.
 */
using UnityEditor;
using UnityEngine;
using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge.Editor.Components {
    /// <summary>
    /// Inspector for DorranixPlayerTeleportationRules: a global disable toggle, global limits and
    /// per-area overrides.
    /// </summary>
    [CustomEditor(typeof(DorranixPlayerTeleportationRules))]
    public class DorranixPlayerTeleportationRulesEditor :
        DorranixPlayerRulesEditorBase<DorranixPlayerTeleportationRules> {

        public override void OnInspectorGUI() {
            DrawColoredHeader("Teleportation");
            _show = DrawBeginSection("Areas", _show);

            _target.SetDisableTeleportationState(
                EditorGUILayout.Toggle("Disable Trigger", _target.DisableTeleportation));

            // The check reads the value that was just set, so ticking the toggle hides the global
            // fields in the same repaint. Their stored values are kept, only hidden.
            if (!_target.DisableTeleportation) {
                _target.SetGlobalDistance(
                    EditorGUILayout.Slider("Distance", _target.GlobalDistance,
                        0f, 1000f));

                _target.SetGlobalCooldown(
                    EditorGUILayout.Slider("Cooldown", _target.GlobalCooldown,
                        0f, 1000f));

                _target.SetGlobalRayGradient(
                    EditorGUILayout.GradientField("Ray Gradient", _target.GlobalRayGradient));
            }

            GUILayout.Space(5f);

            // Areas stay editable while teleportation is disabled; only their heading changes.
            ShowAreas(_target.DisableTeleportation ? "Disabled" : "Enabled", _target.Areas);

            EditorGUILayout.EndVertical();

            base.OnInspectorGUI();
        }

        private void ShowAreas(string txt, System.Collections.Generic.List<DorranixPlayerTeleportationRules.TeleportationArea> areas) {
            void AddArea() =>
                areas.Add(DorranixPlayerTeleportationRules.TeleportationArea.Default());

            EditorGUILayout.LabelField(txt, EditorStyles.miniBoldLabel);
            for (var i = 0; i < areas.Count; ++i) {
                var area = areas[i];

                EditorGUILayout.BeginVertical(EditorResources.SectionBoxStyle());
                area.Area.Pos = EditorGUILayout.Vector3Field("AreaPos", area.Area.Pos);
                area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field("AreaSize", area.Area.Size));
                // Reading areas[i] gives the same values as area, since area was copied from it
                // above and these fields are still unchanged.
                area.Distance = EditorGUILayout.Slider("distance", areas[i].Distance,
                    0f, 1000f);
                area.Cooldown = EditorGUILayout.Slider("cooldown", areas[i].Cooldown,
                    0f, 1000f);
                area.RayGradient = EditorGUILayout.GradientField("ray Gradient", areas[i].RayGradient);
                // Storing the copy back is what keeps the edits if the entry type is a value type.
                areas[i] = area;

                DrawEditRemoveRow(i, () => { areas.RemoveAt(i); });

                EditorGUILayout.EndVertical();
                GUILayout.Space(5f);
            }

            EditorGuiHelpers.DrawAddButton(AddArea);
        }

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, "Areas", SetArea);
        }

        private void SetArea(int i, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[i];

            // Keeps the entry's distance, cooldown and gradient and replaces only its position and
            // size.
            _target.Areas[i] = new DorranixPlayerTeleportationRules.TeleportationArea(pos, size,
                area.Distance, area.Cooldown, area.RayGradient);
        }
    }
}
