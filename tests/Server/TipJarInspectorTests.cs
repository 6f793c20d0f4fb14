using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Editor.Components;
using RaldaVio.SDK.Configs;
using RaldaVio.SDK.Controllers;
using ServerStandIn;
using UnityEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// The tip jar inspector checks the scene's config, the components and the server's
/// tip-jar usage. In the data, world 12 may hold 2 tip jars, world 13 none, world 99 isn't listed.
/// </summary>
[Collection("PlatformServer")]
public class TipJarInspectorTests : IDisposable
{
    private readonly List<GameObject> _objects = new List<GameObject>();
    /// <summary>
    /// Only error-level messages, kept in order so the config checks can be compared as an exact
    /// list.
    /// </summary>
    private readonly List<string> _errors = new List<string>();
    private DorranixTipJarEditor _editor;

    public TipJarInspectorTests()
    {
        PlatformServer.Start();
        DataController.Token = "test-token";
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        _editor?.OnDisable();
        _objects.ForEach(UnityEngine.Object.DestroyImmediate);
        PlatformServer.Stop();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error)
            _errors.Add(condition);
    }

    private T Add<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        _objects.Add(go);
        return go.AddComponent<T>();
    }

    private string Inspect(DorranixTipJar tipJar)
    {
        // Created on the first call only; later calls reuse it, keeping whatever the editor has
        // already fetched.
        _editor ??= (DorranixTipJarEditor)UnityEditor.Editor.CreateEditor(tipJar);
        // Lets the server's answer to the editor's first request arrive before drawing.
        ServerRequestsTests.Tick();
        // Cleared so the returned text holds only the draw below.
        EditorLog.Clear();
        _editor.OnInspectorGUI();
        return EditorLog.Text;
    }

    private string Refresh()
    {
        // The click is queued before a draw so that draw sees the button pressed and sends a new
        // request; the tick then delivers the answer, and the second draw shows the result.
        EditorInput.Click("Refresh");
        _editor.OnInspectorGUI();
        ServerRequestsTests.Tick();
        EditorLog.Clear();
        _editor.OnInspectorGUI();
        return EditorLog.Text;
    }

    [Fact]
    public void Valid_world_shows_no_issue_until_the_server_limit_is_passed()
    {
        Add<WorldSDKConfig>().WorldId = 12;
        string log = Inspect(Add<DorranixTipJar>());
        Assert.DoesNotContain("HelpBox", log);
        // A newly added tip jar shows 0.3 in its width field.
        Assert.Contains("PropertyField \"Width\" = 0.3", log);

        Add<DorranixTipJar>();
        Add<DorranixTipJar>();
        // Three jars exceed the limit of 2, and the warning appears only after Refresh asks the
        // server again.
        Assert.Contains("HelpBox Warning \"Too many tip jars: World 12 can use 2 tip jars, the scene has 3.\"", Refresh());
    }

    [Fact]
    public void Tip_jar_on_an_inactive_object_shows_the_component_usage_issue()
    {
        Add<WorldSDKConfig>().WorldId = 12;
        var tipJar = Add<DorranixTipJar>();
        // A tip jar on an inactive object is not counted as being in the scene.
        tipJar.gameObject.SetActive(false);
        Assert.Contains("HelpBox Warning \"No tip jar in the scene: Tip jars are used only in the active scene.\"", Inspect(tipJar));
    }

    [Fact]
    public void Config_missing_or_doubled_logs_an_error_and_sends_nothing()
    {
        int requests = PlatformServer.Requests.Count;
        var tipJar = Add<DorranixTipJar>();
        Inspect(tipJar);
        Add<WorldSDKConfig>().WorldId = 12;
        Add<WorldSDKConfig>().WorldId = 12;
        Refresh();

        // With no config, Inspect logs the first error; with two configs, Refresh logs the second;
        // neither sends a request.
        Assert.Equal(new[] { "TipJars can be used only in the worlds with configured sdk",
            "You can't add more than one World SDK config per scene" }, _errors);
        Assert.Equal(requests, PlatformServer.Requests.Count);
    }

    [Fact]
    public void Server_usage_issue_and_validation_error_are_shown()
    {
        var config = Add<WorldSDKConfig>();
        config.WorldId = 13;
        Assert.Contains("HelpBox Warning \"Tip jars are not enabled: World 13 can't use tip jars.\"", Inspect(Add<DorranixTipJar>()));

        config.WorldId = 99;
        // An unlisted world gives an error box holding the server's message instead of a usage
        // warning.
        Assert.Contains("HelpBox Error \"World not found\"", Refresh());
    }
}
