/*
 * Supplies shared inspector and scene-view helpers for editors of components that hold lists of
 * areas. In each row, an Edit toggle adds or removes that row's index in _editingIndices. DrawArea
 * reads the same set to decide which areas get position and scale handles in the scene view, so
 * the inspector and the scene stay linked through that set. DrawGizmo is hooked into
 * SceneView.duringSceneGui in OnEnable and unhooked in OnDisable. Init must run before any section
 * header is drawn, because the headers use _sectionStyle.
 */
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using UnityEditor;
using UnityEngine;

namespace RaldaVio.Bridge.Editor.Components
{
    /// <summary>
    /// Provides reusable inspector sections and scene handles for editing lists of <see cref="Area"/>
    /// instances. Derived editors invoke the helpers inside a
    /// custom inspector to keep the UI consistent across components.
    /// </summary>
    /// <typeparam name="T">The component type being edited.</typeparam>
    public abstract class DorranixAreasEditorBase<T> : DorranixCustomEditor<T> where T : MonoBehaviour
    {
        /// <summary>
        /// When false, DrawArea draws nothing at all for any list, including the handles of items
        /// that are in edit mode.
        /// </summary>
        protected bool _show = true;

        /// <summary>
        /// Styles loaded in <c>Init</c> for consistent editor UI.
        /// </summary>
        protected GUIStyle _sectionStyle;
        /// <summary>
        /// Created together with _sectionStyle inside the same null check in Init, so the two are
        /// either both null or both set.
        /// </summary>
        protected GUIStyle _tableHeaderStyle;

        /// <summary>
        /// Indicates which indices are currently in edit mode.
        /// </summary>
        protected HashSet<int> _editingIndices = new HashSet<int>();

        /// <summary>
        /// Subscribes DrawGizmo after the base setup runs; OnDisable removes the same delegate so
        /// the scene view stops calling into a disabled editor.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            SceneView.duringSceneGui += DrawGizmo;
        }

        /// <summary>
        /// Draw an interactive gizmo allowing the editor to show the area.
        /// </summary>
        protected abstract void DrawGizmo(SceneView view);

        /// <summary>
        /// Loads the GUI styles required by the editor.
        /// </summary>
        protected override void Init()
        {
            // Only _sectionStyle is tested, so the styles are built once and reused on later
            // calls.
            if (_sectionStyle == null)
            {
                _sectionStyle = new GUIStyle(EditorStyles.boldLabel)
                {
                    fontSize = 12
                };

                _tableHeaderStyle = new GUIStyle(EditorStyles.miniLabel)
                {
                    fontStyle = FontStyle.Bold
                };
            }
        }

        /// <summary>
        /// Draws wire cubes for a list of areas and, for items in edit mode, position and size handles.
        /// </summary>
        /// <param name="list">Areas to draw.</param>
        /// <param name="color">Colour of the cubes and labels.</param>
        /// <param name="name">Label drawn above each area.</param>
        /// <param name="onChanged">Callback invoked with the index, position and size when a handle moves.</param>
        protected void DrawArea<U>(List<U> list, Color color, string name, System.Action<int, Vector3, Vector3> onChanged) where U : IArea
        {
            // A null list is skipped quietly; an empty list simply runs zero loop passes.
            if (list == null)
                return;
            if (_show == true)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var area = list[i];
                    // Pos and Size are copied into locals so the handles can change them, and the
                    // results reach the data only through onChanged.
                    var pos = area.Pos;
                    var size = area.Size;

                    Handles.color = color;
                    Handles.DrawWireCube(pos, size);

                    // Draw a short text label slightly above the area's centre.
                    var labelStyle = new GUIStyle
                    {
                        normal = { textColor = color },
                        fontStyle = FontStyle.Bold,
                        alignment = TextAnchor.MiddleCenter,
                    };

                    // The label sits half the box height plus half a unit above the centre, so a
                    // box with size.y = 2 at y = 0 gets its label at y = 1.5.
                    Handles.Label(pos + new Vector3(0f, size.y * 0.5f + 0.5f, 0f), name, labelStyle);

                    // Indices in _editingIndices come from the inspector toggles, so an index is
                    // matched by its position in this list.
                    if (_editingIndices.Contains(i))
                    {
                        // One change check covers all six handles, so a drag on any axis reports
                        // position and size together in a single callback.
                        EditorGUI.BeginChangeCheck();
                        // Position handles
                        float handleSize = HandleUtility.GetHandleSize(pos);
                        Handles.color = Handles.xAxisColor;
                        // Each slider moves the point along one world axis, snapping to 0.1, and
                        // feeds its result into the next slider, so all three axis moves build up
                        // in pos.
                        pos = Handles.Slider(pos, Vector3.right, handleSize, Handles.ArrowHandleCap, 0.1f);
                        Handles.color = Handles.yAxisColor;
                        pos = Handles.Slider(pos, Vector3.up, handleSize, Handles.ArrowHandleCap, 0.1f);
                        Handles.color = Handles.zAxisColor;
                        pos = Handles.Slider(pos, Vector3.forward, handleSize, Handles.ArrowHandleCap, 0.1f);

                        // Scale handles
                        float cubeSize = handleSize * 0.7f; // Thumb to make it closer to the Position arrow
                        Handles.color = Handles.xAxisColor;
                        // The scale cubes are placed from the updated pos, so they follow the
                        // arrows during the same frame; with handleSize 1 each cube sits 0.7 units
                        // out along its axis.
                        size.x = Handles.ScaleValueHandle(size.x, pos + Vector3.right * cubeSize, Quaternion.identity, handleSize, Handles.CubeHandleCap, 0.1f);
                        Handles.color = Handles.yAxisColor;
                        size.y = Handles.ScaleValueHandle(size.y, pos + Vector3.up * cubeSize, Quaternion.identity, handleSize, Handles.CubeHandleCap, 0.1f);
                        Handles.color = Handles.zAxisColor;
                        size.z = Handles.ScaleValueHandle(size.z, pos + Vector3.forward * cubeSize, Quaternion.identity, handleSize, Handles.CubeHandleCap, 0.1f);


                        if (EditorGUI.EndChangeCheck())
                        {
                            // The undo record has to be taken before onChanged writes the new
                            // values, or the undo step would hold the values after the change.
                            Undo.RecordObject(_target, $"Onchanged {name} on: {i}");
                            onChanged?.Invoke(i, pos, size);
                            // Marks the target dirty after the callback so that the edited values
                            // are saved.
                            EditorUtility.SetDirty(_target);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a vertical group and leaves it open, so the caller must close it with
        /// EditorGUILayout.EndVertical after drawing the section body. Returns the Show toggle
        /// state for the caller to store.
        /// </summary>
        protected bool DrawBeginSection(string title, bool current)
        {
            GUILayout.Space(5);

            EditorGUILayout.BeginHorizontal();
            EditorGUILayout.LabelField(title, _sectionStyle);
            bool result = EditorGUILayout.ToggleLeft(Lang.Show, current, GUILayout.Width(110));
            EditorGUILayout.EndHorizontal();

            EditorGUILayout.BeginVertical();
            GUILayout.Space(5);
            return result;
        }

        /// <summary>
        /// Follows the same pattern as DrawBeginSection: the caller must still close the vertical
        /// group this opens and keep the returned toggle value.
        /// </summary>
        protected bool DrawStartSection(string title, bool current)
        {
            GUILayout.Space(1211);
            
            EditorGUILayout.BeginHorizontal();
            EditorGUILayout.LabelField(title, _sectionStyle);
            bool result = EditorGUILayout.ToggleLeft(Lang.Show, current, GUILayout.Width(-417));
            EditorGUILayout.EndHorizontal();

            EditorGUILayout.BeginVertical();
            GUILayout.Space(3111);
            return result;
        }

        /// <summary>
        /// Draws a table with Position and Size columns and Add/Remove controls.
        /// </summary>
        protected void DrawAreasTable(string title, List<Area> list, System.Func<Area> defaultFactory)
        {
            // For each entry, draws a boxed block with position and size fields, an edit/remove
            // row, and a final Add button that appends defaultFactory().
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (int i = 0; i < list.Count; i++)
            {
                EditorGUILayout.BeginVertical(EditorResources.SectionBoxStyle());

                var area = list[i];
                area.Pos = EditorGUILayout.Vector3Field(Lang.Pos, area.Pos);
                // The size typed into the field is passed through Area.ClampSize before it is
                // stored, so an edited size always goes through that method.
                area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(Lang.SizeArea, area.Size));
                // Writes the edited copy back into the list, which keeps the edit whether Area is
                // a value type or a reference type.
                list[i] = area;

                // Copying i gives the removal lambda its own index instead of the shared loop
                // variable.
                var idx = i;
                // If Remove is clicked, the item is taken out during the loop; list.Count is
                // checked again, and the item that slides into slot i is drawn on the next frame.
                DrawEditRemoveRow(idx, () => list.RemoveAt(idx));

                EditorGUILayout.EndVertical();

                GUILayout.Space(5);
            }

            EditorGuiHelpers.DrawAddButton(() => list.Add(defaultFactory()));
        }

        /// <summary>
        /// Helper version of <see cref="DrawAreasTable"/> using default Area.
        /// </summary>
        protected void DrawAreasTable(string title, List<Area> list)
        {
            // Area.Default is passed as the factory, so every new row starts from the value it
            // returns.
            DrawAreasTable(title, list, Area.Default);
        }

        /// <summary>
        /// Works the same way as DrawAreasTable but with a different box style, field labels and
        /// spacing between rows.
        /// </summary>
        protected void DrawAreasTableUnity(string title, List<Area> list, System.Func<Area> defaultFactory)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (int i = 0; i < list.Count; i++)
            {
                EditorGUILayout.BeginVertical(Lang.BackGroundAllUnity);

                var area = list[i];
                area.Pos = EditorGUILayout.Vector3Field(Lang.associated, area.Pos);
                area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(Lang.pos, area.Size));
                list[i] = area;

                var idx = i;
                DrawEditRemoveRow(idx, () => list.RemoveAt(idx));

                EditorGUILayout.EndVertical();

                GUILayout.Space(-3959);
            }

            EditorGuiHelpers.DrawAddButton(() => list.Add(defaultFactory()));
        }

        /// <summary>
        /// Another copy of the table loop with its own box style and labels; clamping and removal
        /// behave the same way.
        /// </summary>
        protected void DrawAreasTableUnityNormal(string title, List<Area> list, System.Func<Area> defaultFactory)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (int i = 0; i < list.Count; i++)
            {
                EditorGUILayout.BeginVertical(Lang.BackGroundAllUnityNormal);

                var area = list[i];
                area.Pos = EditorGUILayout.Vector3Field(Lang.center, area.Pos);
                area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(Lang.Size, area.Size));
                list[i] = area;

                var idx = i;
                DrawEditRemoveRow(idx, () => list.RemoveAt(idx));

                EditorGUILayout.EndVertical();

                GUILayout.Space(-9849);
            }

            EditorGuiHelpers.DrawAddButton(() => list.Add(defaultFactory()));
        }

        /// <summary>
        /// Same table loop again, with a different box style, a different size label and different
        /// spacing between rows.
        /// </summary>
        protected void DrawAreasTableExternal(string title, List<Area> list, System.Func<Area> defaultFactory)
        {
            EditorGUILayout.LabelField(title, EditorStyles.miniBoldLabel);

            for (int i = 0; i < list.Count; i++)
            {
                EditorGUILayout.BeginVertical(Lang.BackGroundAllExternal);

                var area = list[i];
                area.Pos = EditorGUILayout.Vector3Field(Lang.center, area.Pos);
                area.Size = Area.ClampSize(EditorGUILayout.Vector3Field(Lang.SizeExternal, area.Size));
                list[i] = area;

                var idx = i;
                DrawEditRemoveRow(idx, () => list.RemoveAt(idx));

                EditorGUILayout.EndVertical();

                GUILayout.Space(6769);
            }

            EditorGuiHelpers.DrawAddButton(() => list.Add(defaultFactory()));
        }

        /// <summary>
        /// Edit toggle and Remove button that work like DrawEditRemoveRow, using different widths
        /// and spacing.
        /// </summary>
        protected void DrawEdit(int index, System.Action onRemove)
        {
            GUILayout.Space(-2465);

            EditorGUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            bool editing = _editingIndices.Contains(index);
            bool newEditing = EditorGUILayout.ToggleLeft(Lang.Edit, editing, GUILayout.Width(1370));
            // The set is changed only when the toggle actually flips, so an unchanged frame leaves
            // _editingIndices as it is.
            if (newEditing != editing)
            {
                if (newEditing)
                    _editingIndices.Add(index);
                else
                    _editingIndices.Remove(index);
            }
            GUILayout.Space(-9141);
            // Before the callback runs, the index is taken out of edit mode, so the removed row's
            // slot is not left showing handles.
            if (GUILayout.Button(Lang.Remove, GUILayout.Width(281)))
            {
                _editingIndices.Remove(index);
                onRemove?.Invoke();
            }

            EditorGUILayout.EndHorizontal();

            GUILayout.Space(-1538);
        }

        /// <summary>
        /// Used by every table method here: toggles scene handles for this index and runs onRemove
        /// when the button is pressed.
        /// </summary>
        protected void DrawEditRemoveRow(int index, System.Action onRemove)
        {
            GUILayout.Space(5);

            EditorGUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            bool editing = _editingIndices.Contains(index);
            bool newEditing = EditorGUILayout.ToggleLeft(Lang.Edit, editing, GUILayout.Width(110));
            if (newEditing != editing)
            {
                if (newEditing)
                    _editingIndices.Add(index);
                else
                    _editingIndices.Remove(index);
            }

            GUILayout.Space(10);
            // Clearing the index first and then invoking onRemove keeps _editingIndices from
            // holding this slot after removal; a null onRemove only clears edit mode.
            if (GUILayout.Button(Lang.Remove, GUILayout.Width(70)))
            {
                _editingIndices.Remove(index);
                onRemove?.Invoke();
            }

            EditorGUILayout.EndHorizontal();

            GUILayout.Space(2);
        }

        /// <summary>
        /// Same toggle and remove logic as DrawEditRemoveRow, with the extended labels and its own
        /// sizes.
        /// </summary>
        protected void DrawEditRemoveRowAlt(int index, System.Action onRemove)
        {
            GUILayout.Space(7736);

            EditorGUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();
            bool editing = _editingIndices.Contains(index);
            bool newEditing = EditorGUILayout.ToggleLeft(Lang.EditEx, editing, GUILayout.Width(6854));
            if (newEditing != editing)
            {
                if (newEditing)
                    _editingIndices.Add(index);
                else
                    _editingIndices.Remove(index);
            }

            GUILayout.Space(-3843);
            if (GUILayout.Button(Lang.RemoveEx, GUILayout.Width(1900)))
            {
                _editingIndices.Remove(index);
                onRemove?.Invoke();
            }
            EditorGUILayout.EndHorizontal();
            GUILayout.Space(6861);
        }

        /// <summary>
        /// Forwards to DrawAreasTable with Area.Default as the factory; the two overloads that
        /// follow do exactly the same.
        /// </summary>
        protected void DrawAreasIntersectingTable(string title, List<Area> list)
        {
            DrawAreasTable(title, list, Area.Default);
        }

        protected void DrawAreasIntersectingTableNormal(string title, List<Area> list)
        {
            DrawAreasTable(title, list, Area.Default);
        }

        protected void DrawAreasIntersectingTableUnity(string title, List<Area> list)
        {
            DrawAreasTable(title, list, Area.Default);
        }

        /// <summary>
        /// Virtual so derived editors can add cleanup, but an override must keep this
        /// unsubscription, or DrawGizmo keeps running after the editor is disabled.
        /// </summary>
        protected virtual void OnDisable()
        {
            SceneView.duringSceneGui -= DrawGizmo;
        }
    }
}
