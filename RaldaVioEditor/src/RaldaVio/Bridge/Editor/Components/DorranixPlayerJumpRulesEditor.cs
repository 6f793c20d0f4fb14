/*
 * Builds a Unity inspector and scene view display for jump rules. The inspector has two global
 * jump percentage sliders, then one box per jump area where its position, size and own jump
 * percentages can be edited or the area removed, plus a button to add an area. OnInspectorGUI
 * edits the target's global values and its Areas list directly. DrawGizmo draws those same areas
 * in the scene view, and SetArea writes scene view changes back into the list.
 */
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixPlayerJumpRules))]
    public class DorranixPlayerJumpRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerJumpRules>
    { 
        
        /// <summary>
        /// Each area is edited as a local copy and written back by index, so changes land in the
        /// list passed in, which here is the target's own Areas list.
        /// </summary>
        private void DrawAreas(string title, System.Collections.Generic.List<DorranixPlayerJumpRules.JumpArea> areas)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);
           
            
            for (var i = 0; i < areas.Count; i++)
            {
                EditorGUILayout.BeginVertical(EditorResources.SectionBoxStyle());
                
                var area = areas[i];
                

                area.Area.Pos = EditorGUILayout.Vector3Field(EditorTexts.Position(), area.Area.Pos);
                area.Area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(EditorTexts.Size(), area.Area.Size));
                // Per-area jump sliders use the same 0 to 1000 range as the global sliders in
                // OnInspectorGUI.
                area.NonXRJump = DorranixGUICommon.PercentSlider(EditorTexts.NonXRJump(), area.NonXRJump, 0, 1000);
                area.XRJump = DorranixGUICommon.PercentSlider(EditorTexts.XRJump(), area.XRJump, 0, 1000);
                
                // Store the edited copy back at index i, since edits to area alone are not guaranteed
                // to reach the list.
                areas[i] = area;

                DrawEditRemoveRow(i, () => areas.RemoveAt(i));
                
                EditorGUILayout.EndVertical();
                
                GUILayout.Space(5);
            }

            // New entries come from JumpArea.Default().
            EditorGuiHelpers.DrawAddButton(() => areas.Add(DorranixPlayerJumpRules.JumpArea.Default())); 
        }

        public override void OnInspectorGUI()
        {
            DrawColoredHeader(EditorTexts.SceneTitle());  
            
            _show = DrawBeginSection(EditorTexts.AreasFoldout(), _show);
            _target.SetGlobalNonXRJump(
                DorranixGUICommon.PercentSlider(EditorTexts.GlobalNonXRJump(), _target.GlobalNonXRJump, 0.0f, 1000.0f));
            _target.SetGlobalXRJump(
                DorranixGUICommon.PercentSlider(EditorTexts.GlobalXRJump(), _target.GlobalXRJump, 0.0f, 1000.0f));
            
            GUILayout.Space(5);
            
            DrawAreas(EditorTexts.Areas(), _target.Areas);
            EditorGUILayout.EndVertical(); 

            base.OnInspectorGUI();
        }

        protected override void DrawGizmo(SceneView view)
        {
            // SetArea is the callback, so scene view changes to an area's position or size are
            // written back to that area's index.
            DrawArea(_target.Areas, Color.green, EditorTexts.AreasFoldout(), SetArea);
        }

        private void SetArea(int index, Vector3 pos, Vector3 size)
        {
            var area = _target.Areas[index];
            // Only position and size are replaced; the area's NonXRJump and XRJump values are
            // carried over from the existing entry.
            _target.Areas[index] = new DorranixPlayerJumpRules.JumpArea(pos, size, area.NonXRJump, area.XRJump);
        }
    }
}
