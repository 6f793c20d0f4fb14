/*
 * Unity inspector for DorranixTriggerAction that draws three collapsible lists of trigger events:
 * enter, stay and exit. OnEnable makes sure each list container exists. OnInspectorGUI then builds
 * its button styles the first time it runs and draws each container through the container-level
 * DrawEvent. That method lists the entries, draws each one through the per-event DrawEvent, and
 * handles click selection, adding and removing. The Event field of each entry is edited through
 * serializedObject property paths. The check flags and layer are set directly on the returned
 * objects, which are then assigned back into the list and the target.
 */
namespace RaldaVio.Bridge.Editor.Components
{
    using RaldaVio.Bridge.Components;
    using UnityEditor;
    using UnityEngine;
    using RaldaVio.Bridge.ExternalFunctions;

    [CustomEditor(typeof(DorranixTriggerAction))]
    public class DorranixTriggerActionEditor : DorranixCustomEditor<DorranixTriggerAction>
    {
        /// <summary>
        /// Small square style shared by the add and remove buttons.
        /// </summary>
        private GUIStyle _addButtonStyle;
        private GUIStyle _buttonStyleNormal;
        /// <summary>
        /// Same look as _buttonStyleNormal, but its normal state uses the active background, so a
        /// toggled-on check button looks pressed.
        /// </summary>
        private GUIStyle _buttonStyleToggled;

        /// <summary>
        /// Null containers are replaced here so DrawEvent can read IsOpen and call its methods
        /// without checks. The Events list inside a container may still be null, and DrawEvent
        /// handles that case.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();

            if (_target.OnTrigerEnterEvents == null)
                _target.OnTrigerEnterEvents = new DorranixTriggerEventContainer();

            if (_target.OnTrigerStayEvents == null)
                _target.OnTrigerStayEvents = new DorranixTriggerEventContainer();

            if (_target.OnTrigerExitEvents == null)
                _target.OnTrigerExitEvents = new DorranixTriggerEventContainer();
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }

        private void InitStyles()
        {
            // The null checks make each style build only once per editor instance. Both button
            // styles are made in the same branch, so _buttonStyleToggled exists whenever
            // _buttonStyleNormal does.
            if (_addButtonStyle == null)
            {
                _addButtonStyle = DorranixStyles.GetButtonBoxEventSmallStyle();
                _addButtonStyle.alignment = TextAnchor.MiddleCenter;
            }

            if (_buttonStyleNormal == null)
            {
                _buttonStyleNormal = DorranixStyles.GetLayoutSettingTitleFlexStyle();
                // The toggled style is a copy, so changing its background leaves the normal style
                // unchanged.
                _buttonStyleToggled = new GUIStyle(_buttonStyleNormal);
                _buttonStyleToggled.normal.background = _buttonStyleToggled.active.background;
            }
        }

        public override void OnInspectorGUI()
        {
            InitStyles();

            DrawColoredHeader(TriggerActionTexts.DorranixTriggerActionTitle);
            GUILayout.Label(TriggerActionTexts.PropertyNames.Events, EditorStyles.boldLabel);

            // The outer box wraps all three lists. Each list also gets its own inner box.
            EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());

            EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());
            _target.OnTrigerEnterEvents = DrawEvent(_target.OnTrigerEnterEvents,"OnTrigerEnter");
            EditorGUILayout.EndVertical();

            GUILayout.Space(5);
            EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());
            _target.OnTrigerStayEvents = DrawEvent(_target.OnTrigerStayEvents, "OnTrigerStay");
            EditorGUILayout.EndVertical();

            GUILayout.Space(5);
            EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());
            _target.OnTrigerExitEvents = DrawEvent(_target.OnTrigerExitEvents, "OnTrigerExit");
            EditorGUILayout.EndVertical();

            EditorGUILayout.EndVertical();

            GUILayout.Space(10);

            // This pushes the PropertyField edits held in serializedObject back into the target.
            if (GUI.changed)
            {
                serializedObject.ApplyModifiedProperties();
            }

            base.OnInspectorGUI();
        }

        private DorranixTriggerEventContainer DrawEvent(DorranixTriggerEventContainer container, string name)
        {
            DorranixTriggerEvent selectedEvent;

            // A closed list shows its entry count, with a null Events list counted as 0. For
            // example, a closed enter list with 3 entries reads ClosedListPrefix + "OnTrigerEnter"
            // + CountOpening + 3 + CountClosing. An open list shows no count.
            string listLabel = !container.IsOpen ? TriggerActionTexts.ClosedListPrefix + name + TriggerActionTexts.CountOpening + (container.Events == null ? 0 : container.Events.Count) + TriggerActionTexts.CountClosing : TriggerActionTexts.OpenListPrefix + name + TriggerActionTexts.OpenListSuffix;
            if (GUILayout.Button(listLabel, EditorStyles.label))
            {
                container.IsOpen = !container.IsOpen;
                // Opening or closing the list clears any selection.
                container.DeselectAll();
            }

            if (container.IsOpen)
            {
                EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());

                if (container.Events != null && container.Events.Count > 0)
                {
                    // The blue tint is applied only while the entry's box begins, so just the box
                    // background turns blue. The original colour is restored before the contents
                    // are drawn and again after the box closes.
                    Color backgroundColor = GUI.backgroundColor;

                    for (int i = 0; i < container.Events.Count; i++)
                    {
                        selectedEvent = container.Events[i];

                        if (selectedEvent.IsSelected)
                        {
                            GUI.backgroundColor = Color.blue;
                        }

                        EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());

                        GUI.backgroundColor = backgroundColor;

                        selectedEvent = DrawEvent(selectedEvent, name, i);

                        if (selectedEvent.IsSelected)
                        {
                            GUI.backgroundColor = Color.blue;
                        }

                        EditorGUILayout.EndVertical();

                        GUI.backgroundColor = backgroundColor;

                        // After EndVertical, GetLastRect is the whole entry box, so a click
                        // anywhere inside it counts as a hit. Use() consumes the click so it is
                        // not handled again.
                        if (Event.current.type == EventType.MouseDown)
                        {
                            Rect lastRect = GUILayoutUtility.GetLastRect();

                            if (lastRect.Contains(Event.current.mousePosition))
                            {
                                Event.current.Use();
                                // Clicking an entry other than SelectedId selects that entry
                                // alone. Clicking the SelectedId entry again flips it. For
                                // example, with SelectedId 2, clicking entry 0 selects it and sets
                                // SelectedId to 0. Clicking entry 0 again deselects it and resets
                                // SelectedId to -1.
                                if (container.SelectedId != i)
                                {
                                    container.DeselectAll();
                                    selectedEvent.IsSelected = true;
                                }
                                else
                                {
                                    selectedEvent.IsSelected = !selectedEvent.IsSelected;
                                }

                                if (selectedEvent.IsSelected)
                                {
                                    container.SelectedId = i;
                                }
                                else
                                {
                                    if (container.SelectedId == i)
                                        container.SelectedId = -1;
                                }
                            }
                        }

                        // The edited entry returned by the per-event DrawEvent is stored back into
                        // its slot.
                        container.Events[i] = selectedEvent;
                    }
                }

                EditorGUILayout.BeginHorizontal();

                GUILayout.FlexibleSpace();

                // isHaveSelected is read once, before the remove button can change the selection.
                // This keeps BeginDisabledGroup and EndDisabledGroup paired.
                bool isHaveSelected = container.IsHaveSelected;

                if (!isHaveSelected)
                {
                    EditorGUI.BeginDisabledGroup(true);
                }

                EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());

                if (GUILayout.Button(TriggerActionTexts.RemoveEvent, _addButtonStyle, GUILayout.Width(15), GUILayout.Height(15)))
                {
                    container.RemoveSelectedEvent();
                }

                EditorGUILayout.EndVertical();

                if (!isHaveSelected)
                {
                    EditorGUI.EndDisabledGroup();
                }

                EditorGUILayout.BeginVertical(DorranixStyles.GetBoxContainerStyle());

                if (GUILayout.Button(TriggerActionTexts.AddEvent, _addButtonStyle, GUILayout.Width(15), GUILayout.Height(15)))
                {
                    container.AddEvent();
                }

                EditorGUILayout.EndVertical();

                EditorGUILayout.EndHorizontal();

                EditorGUILayout.EndVertical();
            }

            return container;
        }

        /// <summary>
        /// The property path is ContainerFieldPrefix + triggerName + PropertyNames.Events, then the
        /// relative Events array, the element at index, and its Event field. The serialized field
        /// names must match these strings, and index must lie within the serialized array.
        /// </summary>
        private DorranixTriggerEvent DrawEvent(DorranixTriggerEvent evt, string triggerName, int index)
        {
            EditorGUILayout.BeginHorizontal();
            GUILayout.Space(14);
            EditorGUILayout.PropertyField(serializedObject.FindProperty(TriggerActionTexts.ContainerFieldPrefix + triggerName + TriggerActionTexts.PropertyNames.Events).FindPropertyRelative(TriggerActionTexts.PropertyNames.Events).GetArrayElementAtIndex(index).FindPropertyRelative(TriggerActionTexts.PropertyNames.Event), new GUIContent(TriggerActionTexts.PropertyNames.Events));
            EditorGUILayout.EndHorizontal();

            EditorGUILayout.BeginHorizontal();
            // PlayerCheck and LayerCheck act as mutually exclusive toggles. Turning one on turns
            // the other off, while both may be off together.
            if (GUILayout.Button(TriggerActionTexts.PlayerCheck, evt.IsPlayerCheck ? _buttonStyleToggled : _buttonStyleNormal))
            {
                evt.IsPlayerCheck = !evt.IsPlayerCheck;

                if (evt.IsPlayerCheck)
                    evt.IsHaveLayerCondition = false;
            }
            if (GUILayout.Button("LayerCheck", evt.IsHaveLayerCondition ? _buttonStyleToggled : _buttonStyleNormal))
            {
                evt.IsHaveLayerCondition = !evt.IsHaveLayerCondition;

                if (evt.IsHaveLayerCondition)
                    evt.IsPlayerCheck = false;
               
            }
            EditorGUILayout.EndHorizontal();

            // The local-player toggle appears only in player mode and the layer field only in
            // layer mode. A hidden value is kept on the event but is not shown.
            if (!evt.IsHaveLayerCondition && evt.IsPlayerCheck)
            {
                evt.IsMyCheck = EditorGUILayout.Toggle(TriggerActionTexts.OnlyLocalPlayer, evt.IsMyCheck);
            }

            if (!evt.IsPlayerCheck && evt.IsHaveLayerCondition)
            {
                evt.LayerCondition = EditorGUILayout.LayerField("Layer", evt.LayerCondition);
            }

            return evt;
        }
    }
}
