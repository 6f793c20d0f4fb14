/*
 * Inspector for DorranixClimbableSurface that hooks OnSceneGUI into the scene view while enabled
 * and uses a dark blue header style. OnDisable and Unsubscribe each remove that same handler.
 */
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixClimbableSurface))]
    public partial class DorranixClimbableSurfaceEditor : DorranixCustomEditor<DorranixClimbableSurface>
    {
        public override void OnEnable()
        {
            base.OnEnable();
            SceneView.duringSceneGui += OnSceneGUI;            
        }

        public void OnDisable()
        {
            // Removing a handler that is not attached does nothing, so calling both this and
            // Unsubscribe causes no error.
            SceneView.duringSceneGui -= OnSceneGUI;
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        public void Unsubscribe()
        {
            SceneView.duringSceneGui -= OnSceneGUI;
        }
    }
}
