/*
 * Holds the area tables' labels as constants and their background styles as properties.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    /// <summary>
    /// Labels of the area tables and their row controls.
    /// </summary>
    public static class Lang
    {
        public const string Show = "Show";
        public const string Pos = "Position";
        public const string SizeArea = "Size";
        public const string Edit = "Edit";
        public const string Remove = "Remove";
        public const string Add = "Add";

        public const string associated = "Associated";
        public const string pos = "pos";
        public const string center = "Center";
        public const string Size = "Size";
        public const string SizeExternal = "External Size";
        public const string EditEx = "Edit";
        public const string RemoveEx = "Remove";

        /// <summary>
        /// All three properties end in SectionBoxStyleAlt, which builds a new help box style on
        /// each read, so a change to one read's style never reaches another. Unlike
        /// SectionBoxStyle, it has no extra padding.
        /// </summary>
        public static GUIStyle BackGroundAllUnity => EditorResources.SectionBoxStyleAlt();
        public static GUIStyle BackGroundAllUnityNormal => EditorResources.SectionBoxStyleAlt2();
        public static GUIStyle BackGroundAllExternal => EditorResources.SectionBoxStyleAlt();
    }
}
