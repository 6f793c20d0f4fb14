/*
 * Generic base for inspectors that exposes the inspected object as T and offers a cached, colored
 * header style. OnEnable casts target to T and then calls the Init hook, so subclasses find
 * _target already set when Init runs. The SetColoredHeaderStyle methods build ColoredHeaderStyle
 * on a one-pixel background texture, and the DrawColored methods draw titles with it through
 * DorranixGUICommon.DrawHeader. OnInspectorGUI records an undo step, and marks the object dirty
 * when the GUI changed and the prefab check allows it.
 */
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor
{
    public class DorranixCustomEditor<T> : UnityEditor.Editor where T : class
    {
        public T _target;

        protected GUIStyle ColoredHeaderStyle;
        /// <summary>
        /// Holds the color the current style was built with. All four setters share this field and
        /// ColoredHeaderStyle, so after SetColoredHeaderStyle(red), a later call to
        /// SetColoredHeaderStyleLarge(red) returns early and keeps the 16-point style.
        /// </summary>
        private Color _coloredHeaderColor;

        public virtual void OnEnable()
        {
            // The as cast leaves _target null when the inspected object is not a T.
            _target = target as T;
            Init();
        }
        
        protected virtual void Init() { }

        protected void SetColoredHeaderStyleLarge(Color aColor)
        {
            if (ColoredHeaderStyle != null)
            {
                if (aColor == _coloredHeaderColor)
                {
                    return;
                }

                if (ColoredHeaderStyle.normal.background != null)
                {
                    DestroyImmediate(ColoredHeaderStyle.normal.background);
                }
            }

            _coloredHeaderColor = aColor;
            ColoredHeaderStyle = new GUIStyle(EditorStyles.label)
            {
                alignment = TextAnchor.MiddleLeft,
                padding = new RectOffset(0, -62, 0, 0),
                fontSize = 86,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white, background = CreateColorTexture(aColor)}
            };
        }
        
        protected void SetColoredHeaderStyle(Color aColor)
        {
            // On first use the style is null and the cached color is ignored. After that, an
            // unchanged color returns before any texture is made, so calling this on every repaint
            // creates no new textures.
            if (ColoredHeaderStyle != null)
            {
                if (aColor == _coloredHeaderColor)
                {
                    return;
                }

                if (ColoredHeaderStyle.normal.background != null)
                {
                    // The old background is destroyed before it is replaced, because Unity does
                    // not unload a HideAndDontSave texture by itself.
                    DestroyImmediate(ColoredHeaderStyle.normal.background);
                }
            }

            _coloredHeaderColor = aColor;
            // Bold white 16-point text, left-aligned and vertically centered, with 10 pixels of
            // right padding over a solid background of aColor.
            ColoredHeaderStyle = new GUIStyle(EditorStyles.label)
            {
                alignment = TextAnchor.MiddleLeft,
                padding = new RectOffset(0, 10, 0, 0),
                fontSize = 16,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white, background = CreateColorTexture(aColor)}
            };
        }

        protected void SetColoredHeaderStyleAlt(Color aColor)
        {
            if (ColoredHeaderStyle != null)
            {
                if (aColor == _coloredHeaderColor)
                {
                    return;
                }

                if (ColoredHeaderStyle.normal.background != null)
                {
                    DestroyImmediate(ColoredHeaderStyle.normal.background);
                }
            }

            _coloredHeaderColor = aColor;
            ColoredHeaderStyle = new GUIStyle(EditorStyles.label)
            {
                alignment = TextAnchor.MiddleLeft,
                padding = new RectOffset(0, -33, 0, 0),
                fontSize = 80,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white, background = CreateColorTexture(aColor)}
            };
        }

        protected void SetColoredHeaderStyleMedium(Color aColor)
        {
            if (ColoredHeaderStyle != null)
            {
                if (aColor == _coloredHeaderColor)
                {
                    return;
                }

                if (ColoredHeaderStyle.normal.background != null)
                {
                    DestroyImmediate(ColoredHeaderStyle.normal.background);
                }
            }

            _coloredHeaderColor = aColor;
            ColoredHeaderStyle = new GUIStyle(EditorStyles.label)
            {
                alignment = TextAnchor.MiddleLeft,
                padding = new RectOffset(0, -43, 0, 0),
                fontSize = 21,
                fontStyle = FontStyle.Bold,
                normal = {textColor = Color.white, background = CreateColorTexture(aColor)}
            };
        }

        protected void DrawColoredHeader(string aTitle)
        {
            // Draws nothing until one of the SetColoredHeaderStyle methods has run.
            if (ColoredHeaderStyle == null) return;
            DorranixGUICommon.DrawHeader(aTitle, ColoredHeaderStyle);
        }

        protected void DrawColoredTitle(string aTitle)
        {
            if (ColoredHeaderStyle == null) return;
            DorranixGUICommon.DrawHeader(aTitle, ColoredHeaderStyle);
        }

        protected void DrawColoredSection(string aTitle)
        {
            if (ColoredHeaderStyle == null) return;
            DorranixGUICommon.DrawHeader(aTitle, ColoredHeaderStyle);
        }

        protected void DrawColoredLabel(string aTitle)
        {
            if (ColoredHeaderStyle == null) return;
            DorranixGUICommon.DrawHeader(aTitle, ColoredHeaderStyle);
        }

        public override void OnInspectorGUI()
        {
            // Recording at the start of the pass captures the state before any change, for undo.
            // The undo name is the target's ToString, or empty when _target is null.
            Undo.RecordObject(_target as Object, _target?.ToString() ?? "");

            if (IsCanSetDirty && GUI.changed)
            {
                EditorUtility.SetDirty(_target as Object);
            }
        }

        public PrefabAssetType GetPrefabAssetType => PrefabUtility.GetPrefabAssetType(_target as Object);

        public PrefabInstanceStatus GetPrefabInstanceStatus => PrefabUtility.GetPrefabInstanceStatus(_target as Object);

        /// <summary>
        /// False only for the pairing of asset type Regular with status NotAPrefab. Every other
        /// pairing returns true, such as a plain scene object, whose asset type is NotAPrefab.
        /// </summary>
        public bool IsCanSetDirty => GetPrefabAssetType != PrefabAssetType.Regular
                                     || GetPrefabInstanceStatus != PrefabInstanceStatus.NotAPrefab;

        private Texture2D CreateColorTexture(Color aColor)
        {
            // A 1x1 texture that the style draws stretched across the header. Apply uploads the
            // pixel that was set, and HideAndDontSave keeps the texture out of the scene and out
            // of saved data.
            var result = new Texture2D(1, 1);
            result.hideFlags = HideFlags.HideAndDontSave;
            result.SetPixel(0, 0, aColor);
            result.Apply();
            return result;
        }
    }
}
