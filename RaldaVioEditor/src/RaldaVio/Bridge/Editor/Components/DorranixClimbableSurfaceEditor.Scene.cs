using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public partial class DorranixClimbableSurfaceEditor
    {
        /// <summary>
        /// The surface has no settings of its own, so only the header is drawn.
        /// </summary>
        public override void OnInspectorGUI()
        {
            DrawColoredHeader("Climbable Surface");
            base.OnInspectorGUI();
        }

        /// <summary>
        /// Labels the surface at its position in the scene view.
        /// </summary>
        private void OnSceneGUI(SceneView sceneView)
        {
            Handles.Label(_target.transform.position, nameof(DorranixClimbableSurface));
        }
    }
}
