/*
 * Outlines each active DorranixVideoPlayer in the scene views, hooking the scene GUI event once
 * when the editor loads. Each player gets a unit rectangle drawn in its own transform space and
 * flattened along z.
 */
using System;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Components;
using PemibjgzHEPKQPsVVM;
using UnityEditor;
using UnityEngine;
using UnityEngine.Rendering;

namespace RaldaVio.Bridge.Editor
{
    [InitializeOnLoad]
    public class VideoPlayerSceneGizmo
    {
        static VideoPlayerSceneGizmo()
        {
            SceneView.duringSceneGui += DrawVideoPlayerGizmos;
        }

        private static void DrawVideoPlayerGizmos(SceneView sceneView)
        {
            var players = UnityEngine.Object.FindObjectsOfType<DorranixVideoPlayer>();

            for (var i = 0; i < players.Length; i++)
            {
                var player = players[i];

                var matrix = Handles.matrix;
                var zTest = Handles.zTest;

                // With lossyScale (1.6, 0.9, 1) the unit rectangle becomes 1.6 by 0.9 units,
                // centred on the player.
                Handles.matrix = Matrix4x4.TRS(player.transform.position, player.transform.rotation,
                    new Vector3(player.transform.lossyScale.x, player.transform.lossyScale.y, 0.01f));

                // Draws the rectangle opaque where it is in front of scene geometry, then at 10%
                // alpha where it is hidden behind geometry.
                Handles.zTest = CompareFunction.Less;
                Handles.DrawSolidRectangleWithOutline(new Rect(-0.5f, -0.5f, 1, 1), Color.black, Color.grey);

                Handles.zTest = CompareFunction.Greater;
                Handles.DrawSolidRectangleWithOutline(new Rect(-0.5f, -0.5f, 1, 1),
                    new Color(0f, 0f, 0f, 0.1f), new Color(0.5f, 0.5f, 0.5f, 0.1f));

                // Restores the saved handle state so later drawing is unaffected.
                Handles.zTest = zTest;
                Handles.matrix = matrix;
            }
        }
    }
}
