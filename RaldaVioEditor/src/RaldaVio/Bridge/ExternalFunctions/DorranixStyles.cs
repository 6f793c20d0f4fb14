using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.ExternalFunctions
{
    /// <summary>
    /// Styles of the trigger action inspector. Each call returns a new style, so callers may change it.
    /// </summary>
    public static class DorranixStyles
    {
        public static GUIStyle GetBoxContainerStyle()
        {
            return new GUIStyle(EditorStyles.helpBox);
        }

        public static GUIStyle GetButtonBoxEventSmallStyle()
        {
            return new GUIStyle(EditorStyles.miniButton)
            {
                padding = new RectOffset(0, 0, 0, 0),
                fontStyle = FontStyle.Bold
            };
        }

        public static GUIStyle GetLayoutSettingTitleFlexStyle()
        {
            return new GUIStyle(EditorStyles.miniButton)
            {
                fontSize = 11
            };
        }
    }
}
