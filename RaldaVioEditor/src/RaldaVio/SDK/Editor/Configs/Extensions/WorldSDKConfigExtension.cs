/*
 * Checks tip jar use in the active scene. ValidateTipJarComponentsUsage collects the jars and
 * reports an empty scene, and ValidateTipJarUsage compares their count with the server's
 * TipJarUsage for the config's world. A null IssueInfo means no issue was found.
 */
using System.Linq;
using RaldaVio.Bridge.Components;
using RaldaVio.SDK.Configs;
using UnityEngine.SceneManagement;

namespace RaldaVio.SDK.Editor.Configs.Extensions
{
    public static class WorldSDKConfigExtension
    {
        public class IssueInfo
        {
            public string Title;
            public string Message;

            public IssueInfo(string title, string message)
            {
                Title = title;
                Message = message;
            }
        }

        /// <summary>
        /// Finds the tip jars under the active scene's root objects; none there is an issue.
        /// </summary>
        public static (DorranixTipJar[], IssueInfo) ValidateTipJarComponentsUsage()
        {
            // GetComponentsInChildren without its flag skips inactive objects, so disabled jars
            // are neither counted nor returned.
            DorranixTipJar[] tipJars = SceneManager.GetActiveScene().GetRootGameObjects()
                .SelectMany(go => go.GetComponentsInChildren<DorranixTipJar>()).ToArray();

            if (tipJars.Length == 0)
                return (tipJars, new IssueInfo("No tip jar in the scene", "Tip jars are used only in the active scene."));

            return (tipJars, null);
        }

        /// <summary>
        /// Checks the scene's tip jars against the server's usage for the config's world.
        /// </summary>
        public static IssueInfo ValidateTipJarUsage(TipJarUsage usage, WorldSDKConfig config)
        {
            // A world without tip jars enabled is reported before the scene is searched.
            if (!usage.Enabled)
                return new IssueInfo("Tip jars are not enabled", $"World {config.WorldId} can't use tip jars.");

            int count = ValidateTipJarComponentsUsage().Item1.Length;
            // The count may equal the limit: with MaxTipJars 2, two jars pass and three give the
            // issue.
            if (count > usage.MaxTipJars)
                return new IssueInfo("Too many tip jars", $"World {config.WorldId} can use {usage.MaxTipJars} tip jars, the scene has {count}.");

            return null;
        }
    }
}
