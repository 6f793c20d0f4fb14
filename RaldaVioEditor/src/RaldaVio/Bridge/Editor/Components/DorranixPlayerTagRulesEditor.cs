/*
 * Draws the inspector for player tag rules, where one toggle disables the tag and the list of
 * plain Area boxes is shown only while it is on. DrawGizmo draws those boxes, and SetArea replaces
 * an entry with the box dragged in the scene view.
 */
using PemibjgzHEPKQPsVVM;
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixPlayerTagRules))]
    public class DorranixPlayerTagRulesEditor : DorranixPlayerRulesEditorBase<DorranixPlayerTagRules>
    {
        public override void OnInspectorGUI()
        {
            DrawColoredHeader(aa.ý.ο());

            _show = DrawBeginSection(aa.ý.В(), _show);

            _target.SetDisablePlayerTagState(
                EditorGUILayout.Toggle(aa.ý.í(), _target.DisableTag));

            if (_target.DisableTag)
                DrawAreasTable(aa.ý.ニ(), _target.Areas);

            EditorGUILayout.EndVertical();

            base.OnInspectorGUI();
        }

        protected override void DrawGizmo(SceneView view)
        {
            DrawArea(_target.Areas, Color.green, aa.ý.В(), SetArea);
        }

        private void SetArea(int index, Vector3 pos, Vector3 size)
        {
            _target.Areas[index] = new Area(pos, size);
        }
    }
}
