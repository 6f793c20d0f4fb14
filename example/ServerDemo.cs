using System;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Components;
using RaldaVio.Bridge.Editor.Sites.Editor;
using RaldaVio.Common.Request;
using RaldaVio.SDK.Configs;
using RaldaVio.SDK.Controllers;
using RaldaVio.SDK.Editor.Controllers;
using RaldaVio.SDK.Managers;
using ServerStandIn;
using UnityEditor;
using UnityEngine;

/// <summary>
/// Runs the editor's server requests against the platform-server stand-in: item addresses, coin requests
/// and the tip jar inspector.
/// </summary>
public static class ServerDemo
{
    public static void Run()
    {
        PlatformServer.Start();
        Console.WriteLine($"== Server: stand-in listening on port {PlatformServer.Port}");
        // The host (the platform's client) signs in and hands the editor its token.
        DataController.Token = "demo-token";
        try
        {
            ShowAddresses();
            ConsumeCoins();
            ShowTipJarInspector();
        }
        finally
        {
            PlatformServer.Stop();
        }
    }

    private static void ShowAddresses()
    {
        // Each address is printed once for production and once for test servers, so the two hosts
        // can be compared line by line.
        foreach (bool testServers in new[] { false, true })
        {
            SwitchServersManager.TestServersUsed = testServers;
            Console.WriteLine(testServers ? "-- test servers" : "-- production servers");
            Console.WriteLine("avatars page 1:     " + ServicesEditor.GetInventoryItemsURL(DorranixInventoryItemType.Custom, 0, 1, 20, ""));
            Console.WriteLine("minted, 'crown':    " + ServicesEditor.GetInventoryItemsURL(DorranixInventoryItemType.Minted, 1, 1, 20, "crown"));
            Console.WriteLine("other category:     " + InventoryItemAddresses.GetItemsAddress((DorranixInventoryItemType)2, 3, 20, 1, null));
            Console.WriteLine("coin of item 3001:  " + ApiEndpoints.ReissueCoin(DorranixInventoryItemType.Custom, "3001"));
            Console.WriteLine("preview of p2001:   " + ServicesEditor.GetUploadedItemPreview(DorranixInventoryItemType.Minted, "p2001"));
        }
        // The loop ends on test servers, so this reset keeps the coin requests and the inspector
        // below on production.
        SwitchServersManager.TestServersUsed = false;
    }

    private static void ConsumeCoins()
    {
        Console.WriteLine("-- coin requests");
        WearableCategorization.ConsumeCoin(DorranixInventoryItemType.Custom, "3001",
            ok => Console.WriteLine("consume coin of 3001 (one coin):    " + ok));
        WearableCategorization.ConsumeFromInventory(DorranixInventoryItemType.Custom, "3001",
            ok => Console.WriteLine("consume from inventory 3001 (none): " + ok));
        WearableCategorization.Checkout(DorranixInventoryItemType.Minted, "9999",
            ok => Console.WriteLine("checkout unknown 9999 (404):        " + ok));
        // The three answers arrive on these ticks, so their lines print before the request without
        // an id is made.
        Tick();
        WearableCategorization.Checkout(DorranixInventoryItemType.Minted, "",
            ok => Console.WriteLine("checkout without id:                " + ok));
    }

    private static void ShowTipJarInspector()
    {
        Console.WriteLine("-- tip jar inspector, world 12 (2 tip jars allowed)");
        // The tip jar inspector reads the world from this config, so changing WorldId and clicking
        // Refresh makes it ask again.
        var configObject = new GameObject("World SDK Config");
        var config = configObject.AddComponent<WorldSDKConfig>();
        config.WorldId = 12;
        var tipJar = new GameObject("Tip Jar").AddComponent<DorranixTipJar>();
        var editor = (DorranixTipJarEditor)UnityEditor.Editor.CreateEditor(tipJar);
        Tick();
        Inspect(editor);

        Console.WriteLine("-- world 13 (tip jars not enabled), Refresh clicked");
        config.WorldId = 13;
        // The click is queued for the next OnInspectorGUI. That call sends the request, Tick
        // delivers the answer, and Inspect then draws the result.
        EditorInput.Click("Refresh");
        editor.OnInspectorGUI();
        Tick();
        Inspect(editor);

        Console.WriteLine("-- world 99 (not on the server), Refresh clicked");
        config.WorldId = 99;
        EditorInput.Click("Refresh");
        editor.OnInspectorGUI();
        Tick();
        Inspect(editor);

        // The editor is disabled before its target is destroyed, in the order Unity uses when an
        // inspector closes.
        editor.OnDisable();
        UnityEngine.Object.DestroyImmediate(tipJar.gameObject);
        UnityEngine.Object.DestroyImmediate(configObject);
    }

    private static void Inspect(DorranixTipJarEditor editor)
    {
        // The log is cleared first, so the printed text holds only this draw.
        EditorLog.Clear();
        editor.OnInspectorGUI();
        Console.WriteLine(EditorLog.Text);
    }

    /// <summary>A few editor ticks, on which the network answers arrive.</summary>
    private static void Tick()
    {
        // The count is fixed at three. An answer that needs more ticks would not be seen by the
        // Inspect that follows.
        for (int i = 0; i < 3; i++)
            EditorApplication.update?.Invoke();
    }
}
