using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Sites.Editor;
using RaldaVio.Common.Request;
using RaldaVio.Common.Response;
using RaldaVio.SDK.Controllers;
using RaldaVio.SDK.Editor.Controllers;
using RaldaVio.SDK.Managers;
using ServerStandIn;
using UnityEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// The item addresses, the coin requests and the network error paths, against the server stand-in.
/// </summary>
[Collection("PlatformServer")]
public class ServerRequestsTests : IDisposable
{
    /// <summary>
    /// Every Unity log message, stored as its type followed by its text, so tests can match on a
    /// "Warning " prefix.
    /// </summary>
    private readonly List<string> _logs = new List<string>();

    public ServerRequestsTests()
    {
        PlatformServer.Start();
        DataController.Token = "test-token";
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // Reset so that a test which switched to the test servers doesn't change the addresses the
        // next test sees.
        SwitchServersManager.TestServersUsed = false;
        PlatformServer.Stop();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        _logs.Add(type + " " + condition);
    }

    /// <summary>
    /// Sends a GET with the given token, runs the ticks that deliver the answer, and returns what
    /// the callback captured; the result stays null if no answer arrives within those ticks.
    /// </summary>
    private static ResponseObject Get(string url, string token)
    {
        ResponseObject result = null;
        NetworkManager.CreateGetRequest(url, response => result = response, token);
        Tick();
        return result;
    }

    /// <summary>Editor ticks, on which the network answers arrive.</summary>
    internal static void Tick()
    {
        // Three update calls make one tick; the null-conditional covers the case where nothing has
        // subscribed to the update event.
        for (int i = 0; i < 3; i++)
            EditorApplication.update?.Invoke();
    }

    [Fact]
    public void Item_addresses_follow_category_description_and_server_choice()
    {
        // A type value outside the two named ones, used to check the fallback item address and the
        // empty preview address.
        var other = (DorranixInventoryItemType)2;
        foreach (bool testServers in new[] { false, true })
        {
            SwitchServersManager.TestServersUsed = testServers;
            // Expected root for both server choices: the test servers add a /test segment before
            // /api.
            string root = $"http://{IPAddress.Loopback}:{PlatformServer.Port}" + (testServers ? "/test/api" : "/api");

            string avatars = ServicesEditor.GetInventoryItemsURL(DorranixInventoryItemType.Custom, 0, 2, 5, "");
            // Query keys come in the order category, count, page, then search, and search is left
            // out when its text is empty.
            Assert.Equal(root + "/custom/items?category=0&count=5&page=2", avatars);
            string crowns = ServicesEditor.GetInventoryItemsURL(DorranixInventoryItemType.Minted, 1, 1, 20, "crown");
            Assert.Equal(root + "/minted/items?category=1&count=20&page=1&search=crown", crowns);
            // For the other type the address has no type segment, and a null search is dropped
            // just like an empty one.
            Assert.Equal(root + "?category=3&count=20&page=1", InventoryItemAddresses.GetItemsAddress(other, 3, 20, 1, null));
            Assert.Equal(root + "/custom/item/3001", ApiEndpoints.ReissueCoin(DorranixInventoryItemType.Custom, "3001"));
            // A null name still yields the item path, with its trailing slash.
            Assert.Equal(root + "/minted/item/", InventoryItemAddresses.GetItemAddressByName(DorranixInventoryItemType.Minted, null));
            Assert.Equal(root + "/minted/previews/p2001", ServicesEditor.GetUploadedItemPreview(DorranixInventoryItemType.Minted, "p2001"));
            Assert.Equal(string.Empty, ServicesEditor.GetUploadedItemPreview(other, "1001"));

            // The server answers what the addresses ask: page 2 of 23 avatars by 5, and the one crown.
            var page = Get(avatars, DataController.Token).LoadAs<DataObject>();
            // 23 items at 5 per page give ceil(23 / 5) = 5 pages, and page 2 starts at the sixth
            // item.
            Assert.Equal((2, 5, 23, "1006"), (page.PageNumber, page.TotalPages, page.TotalItems, page.ListItems[0].Id));
            var minted = Get(crowns, DataController.Token).LoadAs<AvatarDataObject>();
            Assert.Equal(("Gold Crown", 53003), (minted.ListItems[0].Name, minted.ListItems[0].BundleId));
            Assert.Single(minted.ListItems);
        }
    }

    [Fact]
    public void Coin_requests_count_success_404_and_log_other_errors()
    {
        var answers = new List<bool>();
        // Item 3001 holds one coin: the first request spends it, the second gets 409.
        WearableCategorization.ConsumeCoin(DorranixInventoryItemType.Custom, "3001", answers.Add);
        WearableCategorization.ConsumeFromInventory(DorranixInventoryItemType.Custom, "3001", answers.Add);
        WearableCategorization.Checkout(DorranixInventoryItemType.Minted, "9999", answers.Add);
        Tick();
        // The three callbacks fire in the order the requests were sent, all within one Tick; the
        // 409 answer gives false and is logged as a warning with its status and text.
        Assert.Equal(new[] { true, false, true }, answers);
        Assert.Contains(_logs, l => l.StartsWith("Warning") && l.Contains("409 No coins left"));

        // Request count taken before the two calls that must be refused without reaching the
        // server.
        int requests = PlatformServer.Requests.Count;
        WearableCategorization.ConsumeCoin(DorranixInventoryItemType.Custom, "", answers.Add);
        // A null token makes the checkout fail as well; the next test's constructor sets the token
        // again.
        DataController.Token = null;
        WearableCategorization.Checkout(DorranixInventoryItemType.Custom, "1001", answers.Add);
        Tick();
        Assert.Equal(new[] { true, false, true, false, false }, answers);
        Assert.Equal(requests, PlatformServer.Requests.Count);
    }

    [Fact]
    public void Http_errors_and_unreachable_server_give_failed_status()
    {
        string items = ServicesEditor.GetInventoryItemsURL(DorranixInventoryItemType.Custom, 0, 1, 20, "");
        var unauthorized = Get(items, null);
        Assert.Equal(ResponseStatus.FAILED, (ResponseStatus)unauthorized);
        Assert.Equal((401, "Unauthorized"), (unauthorized.Error.Status, unauthorized.Error.Title));

        ResponseObject preview = null;
        NetworkManager.TryLoadBundlePreview(ServicesEditor.GetUploadedItemPreview(DorranixInventoryItemType.Custom, "1023"), r => preview = r);
        Tick();
        Assert.Equal((ResponseStatus.FAILED, 404), (preview.Status, preview.Error.Status));

        // Binding to port 0 lets the system pick a free port; stopping the listener then leaves a
        // port that nothing answers on.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int closedPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var unreachable = Get($"http://{IPAddress.Loopback}:{closedPort}/api/custom/items", "t");
        // With no HTTP answer there is no status code, so the error status is 0.
        Assert.Equal((ResponseStatus.FAILED, 0), (unreachable.Status, unreachable.Error.Status));
    }
}
