using System;
using System.Collections;
using System.Linq;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.ExternalFunctions;
using UnityEditor;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Editor
{
    /// <summary>Inspectors opened with Editor.CreateEditor, driven by input queued in the IMGUI stand-in.</summary>
    public class InspectorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so clearing the shared input queue and log
        /// here keeps one test's leftovers out of the next.
        /// </summary>
        public InspectorTests()
        {
            EditorInput.Clear();
            EditorLog.Clear();
        }

        /// <summary>
        /// Drops any input a test queued but never drew.
        /// </summary>
        public void Dispose() => EditorInput.Clear();

        private static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

        /// <summary>
        /// Clears the log first, so the returned text holds only this one draw.
        /// </summary>
        private static string Draw(UnityEditor.Editor editor)
        {
            EditorLog.Clear();
            editor.OnInspectorGUI();
            return EditorLog.Text;
        }

        /// <summary>
        /// Reads through a SerializedObject, so the value is the serialized field and not any
        /// property of the component.
        /// </summary>
        private static object Field(Object target, string path) => new SerializedObject(target).FindProperty(path).boxedValue;

        /// <summary>Queues the values, draws once, and returns the field as the component now holds it.</summary>
        private static object Edit(Component component, string field, params (string label, object value)[] input)
        {
            foreach (var (label, value) in input) EditorInput.Set(label, value);
            Draw(UnityEditor.Editor.CreateEditor(component));
            return Field(component, field);
        }

        [Fact]
        public void EveryInspector_Draws_AndAnEditReachesTheComponent()
        {
            // Each line queues one field under its label, draws a fresh inspector once and
            // compares the stored value; the event rows expect the very instance that was queued.
            Assert.Equal(true, Edit(Add<DorranixKeyboard>(), "_isHidden", ("_isHidden", true)));
            var connected = new UnityEvent();
            Assert.Same(connected, Edit(Add<DorranixNetwork>(), "Connected", ("Connected", connected)));
            var paused = new UnityEvent();
            Assert.Same(paused, Edit(Add<DorranixVideoEventsHandler>(), "Paused", ("Paused", paused)));
            var added = new UnityEvent<RaldaVio.Bridge.Player.IDorranixPlayer>();
            Assert.Same(added, Edit(Add<DorranixPlayersContainer>(), "PlayerAdded", ("PlayerAdded", added)));
            Assert.Equal(new Vector3(1f, 2f, 3f), Edit(Add<DorranixPlayerTeleport>(), "_teleportPosition", ("_teleportPosition", new Vector3(1f, 2f, 3f))));
            Assert.Equal(0.25f, Edit(Add<DorranixPlayerVoiceLevel>(), "_voiceLevel", ("_voiceLevel", 0.25f)));
            // Pitch is drawn only while default audio settings are off, so that toggle is queued
            // first for the same draw.
            Assert.Equal(1.5f, Edit(Add<DorranixVideoPlayerAudioSettings>(), "_pitch", ("_useDefaultAudioSettings", false), ("_pitch", 1.5f)));
            Assert.Equal(0.5f, Edit(Add<DorranixVideoPlayer>(), "_volume", ("_volume", 0.5f)));
            Assert.Equal(false, Edit(Add<DorranixPlayerVoiceAmplifier>(), "_amplify", ("_amplify", false)));
            // The climbable surface inspector has no field to edit, so only its label is checked.
            Assert.Contains("Label \"Climbable Surface\"", Draw(UnityEditor.Editor.CreateEditor(Add<DorranixClimbableSurface>())));
        }

        [Fact]
        public void DependentFields_ShowOnlyWhileTheirToggleIsOn()
        {
            var amplifier = UnityEditor.Editor.CreateEditor(Add<DorranixPlayerVoiceAmplifier>());
            // The distance field shows by default and disappears once the amplify toggle is turned
            // off.
            Assert.Contains("_amplifyDistance", Draw(amplifier));
            EditorInput.Set("_amplify", false);
            Assert.DoesNotContain("_amplifyDistance", Draw(amplifier));

            var audio = UnityEditor.Editor.CreateEditor(Add<DorranixVideoPlayerAudioSettings>());
            // Default audio settings are on for a new component, so pitch is not drawn.
            Assert.DoesNotContain("_pitch", Draw(audio));
        }

        [Fact]
        public void VideoPlayerInspector_ConnectsTheAudioSettingsOnItsGameObject()
        {
            var player = Add<DorranixVideoPlayer>();
            var settings = player.gameObject.AddComponent<DorranixVideoPlayerAudioSettings>();
            // Creating the editor is enough: the sibling audio settings are stored without any
            // draw.
            UnityEditor.Editor.CreateEditor(player);
            Assert.Same(settings, Field(player, "_audioSettings"));
        }

        /// <summary>
        /// Runs one rules inspector through a full cycle. It queues a global value and an Add click
        /// and draws, then enters edit mode, drags the first area with a queued slider value on a
        /// scene repaint, and removes it.
        /// </summary>
        private static void Rule<T>(string global, object value, Func<T, object> readGlobal, object expected, Func<T, IList> areas) where T : Component
        {
            var rules = Add<T>();
            var editor = UnityEditor.Editor.CreateEditor(rules);
            EditorInput.Set(global, value);
            EditorInput.Click("Add");
            Draw(editor);
            // The expected value is what the component holds after the draw, which can differ from
            // what was typed.
            Assert.Equal(expected, readGlobal(rules));
            Assert.Single(areas(rules));

            EditorInput.Click("Edit");
            Draw(editor);
            // The slider value is consumed during the scene repaint, not the inspector draw, so
            // the area moves only after RepaintAll.
            EditorInput.Set("Handles.Slider", new Vector3(3f, 0f, 0f));
            SceneView.RepaintAll();
            Assert.Equal(new Vector3(3f, 0f, 0f), ((IArea)areas(rules)[0]).Pos);

            EditorInput.Click("Remove");
            Draw(editor);
            Assert.Empty(areas(rules));
            Object.DestroyImmediate(editor);
        }

        [Fact]
        public void NineRulesInspectors_EditGlobals_AddDragAndRemoveAreas()
        {
            Rule<DorranixPlayerFlyRules>("DisableFlyMode", true, r => r.DisableFlyMode, true, r => r.Areas);
            Rule<DorranixPlayerCollisionRules>("DisablePlayerCollision", true, r => r.DisableCollision, true, r => r.Areas);
            Rule<DorranixPlayerTagRules>("[hidden]", true, r => r.DisableTag, true, r => r.Areas);
            Rule<DorranixPlayerGlideRules>("[hidden]", true, r => r.DisableGlide, true, r => r.Areas);
            Rule<DorranixPlayerAvatarHeightRules>("[hidden]", true, r => r.GlobalApplyHeight, true, r => r.Areas);
            // Gravity and jump store one hundredth of the typed value: 200 becomes 2 and 250
            // becomes 2.5.
            Rule<DorranixPlayerGravityRules>("GlobalNonXRGravity", 200f, r => r.GlobalNonXRGravity, 2f, r => r.Areas);
            Rule<DorranixPlayerJumpRules>("Global Non-XR Jump", 250f, r => r.GlobalNonXRJump, 2.5f, r => r.Areas);
            Rule<DorranixPlayerMovementSpeedRules>("Non-XR Speed", 7f, r => r.GlobalNonXRSpeed, 7f, r => r.Areas);
            Rule<DorranixPlayerTeleportationRules>("Distance", 8f, r => r.GlobalDistance, 8f, r => r.Areas);
        }

        [Fact]
        public void AreaHandles_AreDrawnOnlyForRowsInEditMode_AndNotWhileTheSectionIsHidden()
        {
            var rules = Add<DorranixPlayerGravityRules>();
            rules.AddArea(new Vector3(0f, 0f, 5f), Vector3.one * 2f, 1f, 1f);
            var editor = UnityEditor.Editor.CreateEditor(rules);
            EditorLog.Clear();
            SceneView.RepaintAll();
            // Outside edit mode only the wire cube is drawn at the area's position, with no
            // sliders.
            Assert.Contains("Handles.DrawWireCube (0.00, 0.00, 5.00)", EditorLog.Text);
            Assert.DoesNotContain("Handles.Slider", EditorLog.Text);

            EditorInput.Click("Edit");
            Draw(editor);
            EditorLog.Clear();
            SceneView.RepaintAll();
            // In edit mode the row gets three slider handles.
            Assert.Equal(3, EditorLog.Lines.Count(l => l.Contains("Handles.Slider")));

            // Clicking Show hides the section, and its cubes are no longer drawn.
            EditorInput.Click("Show");
            Draw(editor);
            EditorLog.Clear();
            SceneView.RepaintAll();
            Assert.DoesNotContain("DrawWireCube (0.00, 0.00, 5.00)", EditorLog.Text);
            Object.DestroyImmediate(editor);
        }

        [Fact]
        public void TriggerActionInspector_OpensAddsSelectsChecksAndRemovesEvents()
        {
            var trigger = Add<DorranixTriggerAction>();
            var editor = UnityEditor.Editor.CreateEditor(trigger);
            var stay = trigger.OnTrigerStayEvents;
            // The header label carries the event count. The open click and "+" are consumed in one
            // draw, which opens the list and adds one event.
            EditorInput.Click("> OnTrigerStay (0)");
            EditorInput.Click("+");
            Draw(editor);
            Assert.True(stay.IsOpen);
            Assert.Single(stay.Events);

            // Right after adding, the remove button is drawn disabled, so clicking it leaves the
            // event in place.
            Assert.Contains("Button \"-\" (disabled)", Draw(editor));
            EditorInput.Click("-");
            Draw(editor);
            Assert.Single(stay.Events);

            var listener = new DorranixTriggerActionUnityEvent();
            UnityEventTools.AddPersistentListener(listener, args => { });
            // After this draw the first row is selected (SelectedId 0), has a player check and
            // holds the queued listener.
            EditorInput.MouseDown(TriggerActionTexts.PropertyNames.Events, skip: 1);
            EditorInput.Click("PlayerCheck");
            EditorInput.Set(TriggerActionTexts.PropertyNames.Events, listener);
            Draw(editor);
            Assert.Equal(0, stay.SelectedId);
            Assert.True(stay.Events[0].IsPlayerCheck);
            Assert.Same(listener, stay.Events[0].Event);
            // The stored event carries a persistent listener, so the section reports listeners.
            Assert.True(stay.IsHaveListeners());

            // Layer check and player check exclude each other: turning on the layer condition
            // clears the player check and shows a Layer field.
            EditorInput.Click("LayerCheck");
            var log = Draw(editor);
            Assert.True(stay.Events[0].IsHaveLayerCondition);
            Assert.False(stay.Events[0].IsPlayerCheck);
            Assert.Contains("LayerField \"Layer\"", log);

            // The row is still selected, so remove now works and the list empties.
            EditorInput.Click("-");
            Draw(editor);
            Assert.Empty(stay.Events);

            // Once open, the header reads "v OnTrigerStay", and clicking it closes the list.
            EditorInput.Click("v OnTrigerStay");
            Draw(editor);
            Assert.False(stay.IsOpen);
        }

        [Fact]
        public void RenderTargetDrawer_ListsTheRenderersMaterials_AndStoresTheChosenIndex()
        {
            // Two named materials give the popup two entries, each labelled by index and name.
            var screen = new GameObject("Screen").AddComponent<MeshRenderer>();
            screen.sharedMaterials = new[] { new Material(Shader.Find("Unlit")) { name = "Frame" }, new Material(Shader.Find("Unlit")) { name = "Video" } };
            var player = Add<DorranixVideoPlayer>();
            var serialized = new SerializedObject(player);
            // Render targets are written through the serialized object and applied before the
            // editor is created, so the drawer sees them.
            serialized.FindProperty("_enableAdditionalRenderTargets").boolValue = true;
            serialized.FindProperty("_additionalRenderTargets").boxedValue = new[] { new DorranixRenderTarget { Renderer = screen } };
            serialized.ApplyModifiedProperties();

            EditorInput.Set("Material Index", 1);
            var log = Draw(UnityEditor.Editor.CreateEditor(player));
            Assert.Contains("Popup \"Material Index\" = 1 of [Index 0 - Frame, Index 1 - Video]", log);
            // The chosen popup index is stored in the render target's MaterialIndex.
            Assert.Equal(1, Field(player, "_additionalRenderTargets.Array.data[0].MaterialIndex"));

            // A null material is listed as None.
            screen.sharedMaterials = new Material[] { null };
            Assert.Contains("of [Index 0 - None]", Draw(UnityEditor.Editor.CreateEditor(player)));
        }

        [Fact]
        public void VideoPlayerGizmo_DrawsTheScreenAndItsOccludedPartAtThePlayer()
        {
            var player = Add<DorranixVideoPlayer>();
            player.transform.position = new Vector3(7f, 1f, 3f);
            EditorLog.Clear();
            SceneView.RepaintAll();
            // Only the lines drawn at the player's position are counted. There are two: the first
            // with zTest Less and the second with zTest Greater, drawing the screen and its
            // occluded part.
            var lines = EditorLog.Lines.Where(l => l.Contains("at (7.00, 1.00, 3.00)")).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Contains("zTest Less", lines[0]);
            Assert.Contains("zTest Greater", lines[1]);
            Object.Destroy(player.gameObject);
        }
    }
}
