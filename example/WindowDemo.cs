using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Components;
using RaldaVio.SDK.Controllers;
using ServerStandIn;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// Runs the item-selection window, the inventory item inspectors and the world portal inspector
/// against the platform-server stand-in.
/// </summary>
public static class WindowDemo
{
    public static void Run()
    {
        PlatformServer.Start();
        DataController.Token = "demo-token";
        AssetDatabase.ProjectPath = EditorProjectPath();
        try
        {
            ItemWindow();
            InventoryInspectors();
            WorldPortalInspector();
        }
        finally
        {
            PlatformServer.Stop();
        }
    }

    /// <summary>The Unity project folder of the editor code, next to this file's folder.</summary>
    public static string EditorProjectPath([CallerFilePath] string file = "")
    {
        // For example, if the caller's file is /repo/example/WindowDemo.cs, the two
        // GetDirectoryName calls give /repo, and the result is /repo/RaldaVioEditor.
        return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(file)), "RaldaVioEditor");
    }

    private static void ItemWindow()
    {
        Console.WriteLine("== Window: item selection");
        var window = DorranixItemsSelectionEditorWindow.GetWindow();
        // The callback prints the five values it is handed when an item is chosen, so every later
        // selection in this scene shows up in the output.
        window.OpenOption(0, DorranixInventoryItemType.Custom, "1002",
            (type, id, previewId, bundleId, name) => Console.WriteLine($"selected: {type} id={id} preview={previewId} bundle={bundleId} name={name}"));
        Tick();
        var root = window.rootVisualElement;
        var container = root.Q<VisualElement>("uploaded-items-container");
        var tabs = root.Q<VisualElement>("tab-buttons-container").Children().Cast<Button>().ToList();
        Console.WriteLine($"position {window.position}; tabs: {string.Join(", ", tabs.Select(t => t.text + (t.enabledSelf ? "" : " (disabled)")))}");
        Console.WriteLine($"page 1: {container.childCount} items, first '{Name(container.Children().First())}'");

        var scroll = root.Q<ScrollView>("items-scroll-view");
        // Sets the scroller to 96% of the scrollable range. For example, a content height of 1000
        // and a viewport of 400 give (1000 - 400) * 0.96 = 576.
        scroll.verticalScroller.value = (scroll.contentContainer.resolvedStyle.height - scroll.resolvedStyle.height) * 0.96f;
        Tick();
        Console.WriteLine($"scrolled near the bottom: {container.childCount} items; the one without preview still listed: {container.Children().Any(i => Name(i) == "Panda Avatar")}");

        var search = root.Q<TextField>("search-input");
        search.value = "wolf";
        // The text is submitted with a Return key-down event, and the ticks that follow let the
        // results arrive before the first child is read.
        search.SendEvent(KeyDownEvent.GetPooled('\n', KeyCode.Return));
        Tick();
        var wolf = container.Children().First();
        Console.WriteLine($"search 'wolf' + Enter: {container.childCount} item '{Name(wolf)}', selected marker shown: {Shown(wolf, "is-companion")}");

        // tabs[1] is the second button in the tab container, which the printout calls the Stage
        // tab. After the click its enabledSelf is read to see whether the chosen tab is disabled.
        tabs[1].SendEvent(new ClickEvent());
        Tick();
        var knight = container.Children().First();
        Console.WriteLine($"Stage tab: {container.childCount} items; Stage disabled: {!tabs[1].enabledSelf}");
        // Entering shows the hover state so the overlay and preview can be read. Leaving comes
        // before the click, so the click runs with the hover cleared.
        knight.SendEvent(new PointerEnterEvent());
        Console.WriteLine($"hover '{Name(knight)}': overlay {Shown(knight, "item-selected")}, preview {Shown(knight, "preview")}");
        knight.SendEvent(new PointerLeaveEvent());
        knight.SendEvent(new ClickEvent());
        window.Close();
    }

    private static void InventoryInspectors()
    {
        Console.WriteLine("== Window: inventory item inspectors");
        var go = new GameObject("Items");
        foreach (DorranixInventoryItem item in new DorranixInventoryItem[]
            { go.AddComponent<DorranixAvatarInventoryItem>(), go.AddComponent<DorranixWearableInventoryItem>(), go.AddComponent<DorranixBuildingInventoryItem>() })
        {
            // Each component gets its own inspector. The Select Item click is set before the pass
            // that should act on it, and the last listed item is then clicked in the window that
            // pass opened.
            var editor = Editor.CreateEditor(item);
            EditorInput.Click("Select Item");
            editor.OnInspectorGUI();
            Tick();
            var container = DorranixItemsSelectionEditorWindow.Instance.rootVisualElement.Q<VisualElement>("uploaded-items-container");
            container.Children().Last().SendEvent(new ClickEvent());
            Tick();
            // Clearing the log here limits EditorLog.Text to this second pass, which reflects the
            // values the item took.
            EditorLog.Clear();
            editor.OnInspectorGUI();
            Console.WriteLine($"{item.GetType().Name}: id={item.Id} preview={item.PreviewId} bundle={item.BundleId} name={item.Name}");
            Console.WriteLine(EditorLog.Text);
            Editor.Close(editor);
        }

        var broken = go.AddComponent<DorranixAvatarInventoryItem>();
        broken.Id = broken.PreviewId = "missing";
        Console.WriteLine("an item whose preview is missing:");
        // The editor is created and closed at once. The ticks afterwards let any pending answer
        // for the missing preview arrive after the editor is gone.
        Editor.Close(Editor.CreateEditor(broken));
        Tick();
    }

    private static void WorldPortalInspector()
    {
        Console.WriteLine("== Window: world portal inspector");
        var portal = new GameObject("Portal").AddComponent<DorranixWorldPortal>();
        var editor = Editor.CreateEditor(portal);
        EditorInput.Click("World ID");
        editor.OnInspectorGUI();
        Tick();
        var window = DorranixItemsSelectionEditorWindow.Instance;
        var root = window.rootVisualElement;
        Console.WriteLine($"tabs shown: {Shown(root, "category-filters")}; worlds: {root.Q<VisualElement>("uploaded-items-container").childCount}");
        root.Q<VisualElement>("uploaded-items-container").Children().First().SendEvent(new ClickEvent());
        Tick();

        // The area must exist before the Edit pass so the inspector has something to edit and
        // Areas[0] can be read at the end.
        portal.SetAreaTransitionState(true);
        portal.AddArea(Vector3.zero, Vector3.one * 2f);
        EditorInput.Click("Edit");
        EditorLog.Clear();
        editor.OnInspectorGUI();
        Console.WriteLine(EditorLog.Text);
        // The slider value is set before the repaint so the scene handles read it. The final line
        // then shows where area 0 ended up.
        EditorInput.Set("Handles.Slider", new Vector3(1f, 0f, 0f));
        EditorLog.Clear();
        SceneView.RepaintAll();
        Console.WriteLine(EditorLog.Text);
        Console.WriteLine($"area 0 moved to {portal.Areas[0].Pos}");
        Editor.Close(editor);
    }

    /// <summary>A few editor ticks, as Unity gives after each input; network answers arrive on them.</summary>
    private static void Tick()
    {
        // Three update passes per tick.
        for (int i = 0; i < 3; i++)
            EditorApplication.update?.Invoke();
    }

    private static string Name(VisualElement item) => item.Q<Label>("item-name").text;

    /// <summary>
    /// True only for Flex, so an element whose display is None counts as hidden.
    /// </summary>
    private static bool Shown(VisualElement item, string name) => item.Q<VisualElement>(name).resolvedStyle.display == DisplayStyle.Flex;
}
