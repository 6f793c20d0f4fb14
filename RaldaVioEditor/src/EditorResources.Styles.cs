using UnityEditor;
using UnityEngine;

// ReSharper disable once CheckNamespace
static partial class EditorResources
{
    private static GUIStyle _sectionBoxStyle;

    /// <summary>
    /// The boxed background shared by sections and area rows: a help box with 6 px padding.
    /// </summary>
    public static GUIStyle SectionBoxStyle()
    {
        return _sectionBoxStyle ??= new GUIStyle(EditorStyles.helpBox)
        {
            padding = new RectOffset(6, 6, 6, 6)
        };
    }

    public static GUIStyle SectionBoxStyleAlt()
    {
        return new GUIStyle(EditorStyles.helpBox);
    }

    public static GUIStyle SectionBoxStyleAlt2()
    {
        return SectionBoxStyleAlt();
    }
}
