using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ClientStandIn;
using UnityEngine;

namespace Tests.Bridge
{
    /// <summary>Each test runs with the platform client stand-in set as host and records the console log.</summary>
    public abstract class BridgeTest : IDisposable
    {
        protected readonly PlatformClient Host = new PlatformClient().Attach();
        protected readonly List<string> Logs = new List<string>();

        protected BridgeTest() => Application.logMessageReceived += OnLog;

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            PlatformClient.Detach();
        }

        private void OnLog(string condition, string stackTrace, LogType type) => Logs.Add(type + ": " + condition);

        /// <summary>Unity's serializer: writes a scene's saved values into the serialized fields.</summary>
        protected static T Load<T>(T component, params (string field, object value)[] saved) where T : Component
        {
            foreach (var (field, value) in saved)
            {
                var type = component.GetType();
                while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) type = type.BaseType;
                type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            }
            return component;
        }

        protected static T Add<T>(params (string field, object value)[] saved) where T : Component
            => Load(new GameObject(typeof(T).Name).AddComponent<T>(), saved);

        /// <summary>Six fixed steps of 0.02 s: past the 0.1 s check interval once.</summary>
        protected static void FixedSteps(GameObject gameObject)
        {
            for (var i = 0; i < 6; i++) gameObject.SendMessage("FixedUpdate");
        }

        protected T Created<T>() => Host.Factory.Created.OfType<T>().Last();
    }
}
