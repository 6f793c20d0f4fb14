using System;
using System.Collections;
using System.Linq;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.ExternalFunctions;
using UnityEditor;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

/// <summary>
/// The editor part: opens each inspector on a real component through Editor.CreateEditor, queues
/// the user's clicks and values, draws it, and prints what reached the component.
/// </summary>
public static class EditorDemo
{
    public static void Run()
    {
        Console.WriteLine("=== Editor: inspectors, drawers and gizmos ===");
        Inspectors();
        Rules();
        TriggerAction();
        DrawersAndGizmo();
    }

    private static Editor Open(Component component) => Editor.CreateEditor(component);

    /// <summary>One GUI pass of the inspector, with the input queued before it.</summary>
    private static string Draw(Editor editor)
    {
        EditorLog.Clear();
        editor.OnInspectorGUI();
        return EditorLog.Text;
    }

    private static string Field(Object target, string name) => EditorLog.Format(new SerializedObject(target).FindProperty(name).boxedValue);

    private static T Add<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

    private static void Inspectors()
    {
        var keyboard = Add<DorranixKeyboard>();
        EditorInput.Set("_isHidden", true);
        Draw(Open(keyboard));
        Console.WriteLine($"keyboard: hidden set to {keyboard.IsHidden}");

        var network = Add<DorranixNetwork>();
        var connected = new UnityEvent();
        UnityEventTools.AddPersistentListener(connected, () => Console.WriteLine("  connected listener called"));
        EditorInput.Set(nameof(DorranixNetwork.Connected), connected);
        Draw(Open(network));
        network.Connected.Invoke();

        var events = Add<DorranixVideoEventsHandler>();
        EditorInput.Set(nameof(DorranixVideoEventsHandler.Paused), new UnityEvent());
        Console.WriteLine($"video events: {Draw(Open(events)).Split('\n').Length} lines, Paused set: {events.Paused != null}");

        var players = Add<DorranixPlayersContainer>();
        EditorInput.Set(nameof(DorranixPlayersContainer.PlayerAdded), new UnityEvent<RaldaVio.Bridge.Player.IDorranixPlayer>());
        Draw(Open(players));
        Console.WriteLine($"players container: PlayerAdded set: {players.PlayerAdded != null}");

        var teleport = Add<DorranixPlayerTeleport>();
        EditorInput.Set("_teleportPosition", new Vector3(1f, 2f, 3f));
        Draw(Open(teleport));
        Console.WriteLine($"teleport: position {Field(teleport, "_teleportPosition")}");

        var amplifier = Add<DorranixPlayerVoiceAmplifier>();
        EditorInput.Set("_amplify", false);
        var log = Draw(Open(amplifier));
        Console.WriteLine($"voice amplifier: amplify {Field(amplifier, "_amplify")}, distance shown: {log.Contains("_amplifyDistance")}");

        var level = Add<DorranixPlayerVoiceLevel>();
        EditorInput.Set("_voiceLevel", 0.25f);
        Draw(Open(level));
        Console.WriteLine($"voice level: {Field(level, "_voiceLevel")}");

        var audio = Add<DorranixVideoPlayerAudioSettings>();
        EditorInput.Set("_useDefaultAudioSettings", false);
        EditorInput.Set("_pitch", 1.5f);
        Draw(Open(audio));
        Console.WriteLine($"video audio settings: default {Field(audio, "_useDefaultAudioSettings")}, pitch {Field(audio, "_pitch")}");

        var climbable = Add<DorranixClimbableSurface>();
        Console.WriteLine($"climbable surface: {Draw(Open(climbable)).Trim()}");

        try
        {
            Draw(Open(Add<DorranixEnvironment>()));
        }
        catch (ArgumentNullException)
        {
            Console.WriteLine("environment: falls short, its property names are hidden strings (FindProperty gives null)");
        }
    }

    /// <summary>Each rules inspector: a global value, Add, Edit, a scene handle drag, Remove.</summary>
    private static void Rules()
    {
        Rule<DorranixPlayerFlyRules>("DisableFlyMode", true, r => r.DisableFlyMode, r => r.Areas);
        Rule<DorranixPlayerCollisionRules>("DisablePlayerCollision", true, r => r.DisableCollision, r => r.Areas);
        Rule<DorranixPlayerTagRules>("[hidden]", true, r => r.DisableTag, r => r.Areas);
        Rule<DorranixPlayerGlideRules>("[hidden]", true, r => r.DisableGlide, r => r.Areas);
        Rule<DorranixPlayerAvatarHeightRules>("[hidden]", true, r => r.GlobalApplyHeight, r => r.Areas);
        Rule<DorranixPlayerGravityRules>("GlobalNonXRGravity", 200f, r => r.GlobalNonXRGravity, r => r.Areas);
        Rule<DorranixPlayerJumpRules>("Global Non-XR Jump", 250f, r => r.GlobalNonXRJump, r => r.Areas);
        Rule<DorranixPlayerMovementSpeedRules>("Non-XR Speed", 7f, r => r.GlobalNonXRSpeed, r => r.Areas);
        Rule<DorranixPlayerTeleportationRules>("Distance", 8f, r => r.GlobalDistance, r => r.Areas);
    }

    private static void Rule<T>(string global, object value, Func<T, object> readGlobal, Func<T, IList> areas) where T : Component
    {
        var rules = Add<T>();
        var editor = Open(rules);
        EditorInput.Set(global, value);
        EditorInput.Click("Add");
        Draw(editor);
        EditorInput.Click("Edit");
        Draw(editor);
        EditorLog.Clear();
        EditorInput.Set("Handles.Slider", new Vector3(3f, 0f, 0f));
        SceneView.RepaintAll();
        var moved = ((IArea)areas(rules)[0]).Pos;
        EditorInput.Click("Remove");
        Draw(editor);
        Object.DestroyImmediate(editor);
        Console.WriteLine($"{typeof(T).Name}: global {EditorLog.Format(readGlobal(rules))}, area added and dragged to {moved}, {areas(rules).Count} left after Remove");
    }

    private static void TriggerAction()
    {
        var trigger = Add<DorranixTriggerAction>();
        var editor = Open(trigger);
        var enter = trigger.OnTrigerEnterEvents;
        EditorInput.Click(TriggerActionTexts.ClosedListPrefix + "OnTrigerEnter" + TriggerActionTexts.CountOpening + "0" + TriggerActionTexts.CountClosing);
        EditorInput.Click(TriggerActionTexts.AddEvent);
        Draw(editor);
        Console.WriteLine($"trigger action: list open {enter.IsOpen}, events {enter.Events.Count}");

        var listener = new DorranixTriggerActionUnityEvent();
        UnityEventTools.AddPersistentListener(listener, args => Console.WriteLine($"  trigger listener called, layer {args.Layer}"));
        EditorInput.MouseDown(TriggerActionTexts.PropertyNames.Events, skip: 1);
        EditorInput.Click(TriggerActionTexts.PlayerCheck);
        EditorInput.Set(TriggerActionTexts.PropertyNames.Events, listener);
        Draw(editor);
        Console.WriteLine($"  selected {enter.SelectedId}, player check {enter.Events[0].IsPlayerCheck}, listeners {enter.Events[0].Event.GetPersistentEventCount()}");
        EditorInput.Click("LayerCheck");
        Draw(editor);
        Console.WriteLine($"  layer check {enter.Events[0].IsHaveLayerCondition}, player check {enter.Events[0].IsPlayerCheck}");
        trigger.SendMessage("OnTriggerEnter", new GameObject("Ball").AddComponent<BoxCollider>());
        EditorInput.Click(TriggerActionTexts.RemoveEvent);
        Draw(editor);
        Console.WriteLine($"  removed: events {enter.Events.Count}");
    }

    private static void DrawersAndGizmo()
    {
        var screen = new GameObject("Screen").AddComponent<MeshRenderer>();
        screen.sharedMaterials = new[] { new Material(Shader.Find("Unlit")) { name = "Frame" }, new Material(Shader.Find("Unlit")) { name = "Video" } };
        var player = Add<DorranixVideoPlayer>();
        player.gameObject.AddComponent<DorranixVideoPlayerAudioSettings>();
        player.transform.position = new Vector3(0f, 2f, 5f);
        var editor = Open(player);
        EditorInput.Set("_volume", 0.5f);
        EditorInput.Set("_enableAdditionalRenderTargets", true);
        Draw(editor);
        var targets = new SerializedObject(player);
        targets.FindProperty("_additionalRenderTargets").boxedValue = new[] { new DorranixRenderTarget { Renderer = screen } };
        targets.ApplyModifiedProperties();
        EditorInput.Set("Material Index", 1);
        var log = Draw(editor);
        Console.WriteLine($"video player: volume {Field(player, "_volume")}, audio settings connected {Field(player, "_audioSettings") != "null"}");
        Console.WriteLine($"  render target drawer: {log.Split('\n').First(l => l.Contains("Popup")).Trim()}; stored index {Field(player, "_additionalRenderTargets.Array.data[0].MaterialIndex")}");

        try
        {
            EditorInput.Set("_enableAdditionalAudioSources", true);
            targets.FindProperty("_additionalAudioSources").boxedValue = new DorranixAudioSource[1];
            targets.ApplyModifiedProperties();
            Draw(editor);
        }
        catch (ArgumentNullException)
        {
            Console.WriteLine("  audio source drawer: falls short, its property names are hidden strings (FindPropertyRelative gives null)");
        }
        Object.DestroyImmediate(editor);

        EditorLog.Clear();
        SceneView.RepaintAll();
        Console.WriteLine("video player gizmo:");
        foreach (var line in EditorLog.Lines.Where(l => l.Contains("(0.00, 2.00, 5.00)"))) Console.WriteLine("  " + line.Trim());
    }
}
