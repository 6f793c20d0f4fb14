using System;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    public static class EditorGuiHelpers
    {
        /// <summary>
        /// A 70 px Add button kept at the left, the counterpart of a row's Remove control. A null
        /// callback is ignored.
        /// </summary>
        public static void DrawAddButton(Action aOnTrigger)
        {
            EditorGUILayout.BeginHorizontal();

            if (GUILayout.Button(Lang.Add, GUILayout.Width(70)))
            {
                aOnTrigger?.Invoke();
            }

            GUILayout.FlexibleSpace();

            EditorGUILayout.EndHorizontal();
        }
    }
}
