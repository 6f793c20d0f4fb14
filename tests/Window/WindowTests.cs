using System;
using System.Collections.Generic;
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
using Xunit;

/// <summary>
/// The item selection window, the inventory and world portal inspectors that use it, and the
/// portal's areas, against the server stand-in.
/// </summary>
public class WindowTests : IDisposable
{
    /// <summary>
    /// Error-level messages only, used here to find the 404 logged for a missing preview.
    /// </summary>
    private readonly List<string> _errors = new List<string>();

    public WindowTests()
    {
        PlatformServer.Start();
        DataController.Token = "test-token";
        AssetDatabase.ProjectPath = Path.Combine(RepoPath(), "RaldaVioEditor");
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // Otherwise the next test's GetWindow would reuse this open window along with its state.
        if (EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>())
            DorranixItemsSelectionEditorWindow.Instance.Close();
        PlatformServer.Stop();
    }

    [Fact]
    public void ItemWindow_PagesSearchesSwitchesTabsAndReportsTheClickedItem()
    {
        string reported = null;
        var window = DorranixItemsSelectionEditorWindow.GetWindow();
        // The callback receives type, id, preview id, bundle id and name; it writes them into one
        // string to compare with the item clicked at the end.
        window.OpenOption(0, DorranixInventoryItemType.Custom, "1002", (t, id, p, b, n) => reported = $"{t} {id} {p} {b} {n}");
        Tick();
        var root = window.rootVisualElement;
        var items = root.Q<VisualElement>("uploaded-items-container");
        var tabs = root.Q<VisualElement>("tab-buttons-container").Children().Cast<Button>().ToArray();

        Assert.Equal(EditorGUIUtility.GetMainWindowPosition().center, window.position.center);
        // The tab for the current type is disabled and the other one is enabled.
        Assert.Equal(new[] { false, true }, tabs.Select(t => t.enabledSelf));
        Assert.Equal(20, items.childCount);
        Assert.Equal(2, items.Children().First().Q<VisualElement>("preview-image").style.backgroundImage.value.texture.width);

        var scroll = root.Q<ScrollView>("items-scroll-view");
        // Scrolling to 96% of the scrollable range asks for the next page.
        scroll.verticalScroller.value = (scroll.contentContainer.resolvedStyle.height - scroll.resolvedStyle.height) * 0.96f;
        Tick();
        // Page 2 holds three items; the one without a preview is removed.
        Assert.Equal(22, items.childCount);

        var search = root.Q<TextField>("search-input");
        search.value = "wolf";
        // The search runs only on Return, and its answer replaces the list.
        search.SendEvent(KeyDownEvent.GetPooled('\n', KeyCode.Return));
        Tick();
        var wolf = Assert.Single(items.Children());
        Assert.True(Shown(wolf, "is-companion"));
        // On the wolf item, the element named is-companion is shown and the one named preview is
        // hidden.
        Assert.False(Shown(wolf, "preview"));

        tabs[1].SendEvent(new ClickEvent());
        Tick();
        // Switching tabs swaps which button is disabled and loads the other type's items.
        Assert.Equal(new[] { true, false }, tabs.Select(t => t.enabledSelf));
        var knight = items.Children().First();
        // Hovering shows the item-selected element in place of the preview, and leaving restores
        // the preview.
        knight.SendEvent(new PointerEnterEvent());
        Assert.True(Shown(knight, "item-selected"));
        Assert.False(Shown(knight, "preview"));
        knight.SendEvent(new PointerLeaveEvent());
        Assert.True(Shown(knight, "preview"));

        knight.SendEvent(new ClickEvent());
        // The click reports the item's fields, using the type of the tab now shown.
        Assert.Equal("Minted 2001 p2001 52001 Knight Avatar", reported);
        Assert.True(Shown(knight, "is-companion"));
    }

    [Fact]
    public void ItemWindow_ListsOnlyTheAnswerToTheNewestRequest()
    {
        var window = DorranixItemsSelectionEditorWindow.GetWindow();
        // The search is sent before any tick, while the request for the first page is still open;
        // the list must end up holding only the search answer.
        window.OpenOption(0, DorranixInventoryItemType.Custom, "", null);
        var root = window.rootVisualElement;
        var search = root.Q<TextField>("search-input");
        search.value = "wolf";
        search.SendEvent(KeyDownEvent.GetPooled('\n', KeyCode.Return));
        Tick();
        var wolf = Assert.Single(root.Q<VisualElement>("uploaded-items-container").Children());
        Assert.Equal("Wolf Avatar", wolf.Q<Label>("item-name").text);
    }

    [Fact]
    public void ItemWindow_SearchesOnlyOnEnterAndPagesOnlyWhenMoreRemain()
    {
        var window = DorranixItemsSelectionEditorWindow.GetWindow();
        window.OpenOption(3, DorranixInventoryItemType.Custom, "", null);
        Tick();
        var root = window.rootVisualElement;
        var search = root.Q<TextField>("search-input");
        // Count taken after the first page has loaded; nothing below may send another request.
        var sent = PlatformServer.Requests.Count;

        search.value = "tower";
        // Setting the text hides the placeholder at once, without any key event.
        Assert.False(Shown(search, "placeholder"));
        // A key other than Return doesn't search, and scrolling doesn't load another page when
        // none remain, so the request count stays the same.
        search.SendEvent(KeyDownEvent.GetPooled('a', KeyCode.A));
        root.Q<ScrollView>("items-scroll-view").verticalScroller.value = 500f;
        Assert.Equal(sent, PlatformServer.Requests.Count);

        search.value = "";
        Assert.True(Shown(search, "placeholder"));
    }

    [Fact]
    public void InventoryInspectors_TakeTheItemChosenInTheWindowAndLoadItsPreview()
    {
        var go = new GameObject("Items");
        // One component of each inventory kind on a shared object; each goes through the same
        // selection steps.
        var items = new DorranixInventoryItem[] { go.AddComponent<DorranixAvatarInventoryItem>(), go.AddComponent<DorranixWearableInventoryItem>(), go.AddComponent<DorranixBuildingInventoryItem>() };
        foreach (var item in items)
        {
            var editor = Editor.CreateEditor(item);
            // Queued before the draw, so that draw opens the selection window.
            EditorInput.Click("Select Item");
            editor.OnInspectorGUI();
            Tick();
            var root = DorranixItemsSelectionEditorWindow.Instance.rootVisualElement;
            // The last tab holds the items the three components end up with, all of type Minted.
            root.Q<VisualElement>("tab-buttons-container").Children().Last().SendEvent(new ClickEvent());
            Tick();
            root.Q<VisualElement>("uploaded-items-container").Children().First().SendEvent(new ClickEvent());
            Tick();
            EditorLog.Clear();
            editor.OnInspectorGUI();
            // After the choice, the inspector draws the preview row, which shows the preview was
            // loaded.
            Assert.Contains("PrefixLabel \"Preview\"", EditorLog.Text);
            Editor.Close(editor);
        }

        Assert.Equal(new[] { "2001 p2001 52001 Knight Avatar", "3003 p3003 53003 Gold Crown", "4002 p4002 54002 Glass Dome" },
            items.Select(i => $"{i.Id} {i.PreviewId} {i.BundleId} {i.Name}"));
        Assert.True(items.All(i => i.ItemType == DorranixInventoryItemType.Minted));
        // Choosing an item closes the window.
        Assert.False(EditorWindow.HasOpenInstances<DorranixItemsSelectionEditorWindow>());

        var missing = go.AddComponent<DorranixAvatarInventoryItem>();
        missing.Id = missing.PreviewId = "missing";
        // Creating the editor for a component whose preview doesn't exist starts a load; the 404
        // arrives as an error log on the following ticks.
        Editor.Close(Editor.CreateEditor(missing));
        Tick();
        Assert.Contains(_errors, e => e.Contains("404"));
    }

    [Fact]
    public void WorldPortalInspector_ChoosesAWorldWithTabsHiddenAndShowsItsPreview()
    {
        var portal = new GameObject("Portal").AddComponent<DorranixWorldPortal>();
        var editor = Editor.CreateEditor(portal);
        EditorInput.Click("World ID");
        editor.OnInspectorGUI();
        Tick();
        var root = DorranixItemsSelectionEditorWindow.Instance.rootVisualElement;
        // The portal opens the window with the category filters hidden.
        Assert.False(Shown(root, "category-filters"));

        root.Q<VisualElement>("uploaded-items-container").Children().Last().SendEvent(new ClickEvent());
        Tick();
        EditorLog.Clear();
        editor.OnInspectorGUI();
        Editor.Close(editor);

        // The last listed world becomes the portal's id and name, and the redraw shows the id
        // along with the preview row.
        Assert.Equal((14, "Forest World"), (portal.WorldId, portal.WorldName));
        Assert.Contains("Label \"World ID\" \"14\"", EditorLog.Text);
        Assert.Contains("PrefixLabel \"Preview\"", EditorLog.Text);
    }

    [Fact]
    public void WorldPortalAreas_RowsEditAndTheSceneHandleMovesTheArea()
    {
        var portal = new GameObject("Portal").AddComponent<DorranixWorldPortal>();
        portal.transform.position = new Vector3(0f, 1f, 0f);
        var editor = Editor.CreateEditor(portal);
        // One draw enables areas and adds one area, and the next draw enters edit mode; a new area
        // measures 3 by 3 by 3.
        EditorInput.Click("Enable area transition");
        EditorInput.Click("Add");
        editor.OnInspectorGUI();
        EditorInput.Click("Edit");
        editor.OnInspectorGUI();
        Assert.Equal(new Vector3(3f, 3f, 3f), Assert.Single(portal.Areas).Size);

        // The slider handle returns this position on the next scene draw, which moves the area
        // there.
        EditorInput.Set("Handles.Slider", new Vector3(2f, 1f, 0f));
        EditorLog.Clear();
        SceneView.RepaintAll();
        Assert.Equal(new Vector3(2f, 1f, 0f), portal.Areas[0].Pos);
        // The scene draw produces three wire discs of radius 0.65, and a portal without a name is
        // labelled Unnamed portal.
        Assert.Equal(3, EditorLog.Lines.Count(l => l.Contains("DrawWireDisc") && l.Contains("r=0.65")));
        Assert.Contains("Handles.Label \"Unnamed portal\"", EditorLog.Text);

        EditorInput.Click("Remove");
        editor.OnInspectorGUI();
        Editor.Close(editor);
        // Remove deletes the only area.
        Assert.Empty(portal.Areas);
    }

    /// <summary>A few editor ticks, as Unity gives after each input; network answers arrive on them.</summary>
    private static void Tick()
    {
        for (int i = 0; i < 3; i++)
            EditorApplication.update?.Invoke();
    }

    /// <summary>
    /// An element counts as shown when its resolved display is Flex; if no element has that name, Q
    /// returns null and this line throws.
    /// </summary>
    private static bool Shown(VisualElement root, string name) => root.Q<VisualElement>(name).resolvedStyle.display == DisplayStyle.Flex;

    /// <summary>
    /// CallerFilePath supplies this source file's path at compile time; two levels up from
    /// tests/Window is the repository root.
    /// </summary>
    private static string RepoPath([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error) _errors.Add(condition);
    }
}
