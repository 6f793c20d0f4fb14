/*
 * Inspector for DorranixTipJar that checks whether the active scene can use tip jars and keeps at
 * most one issue for display. OnEnable subscribes OnSceneGui to scene view drawing and starts
 * RefreshWithWait, and OnDisable removes the subscription. A successful OnTipJarResponse calls
 * RequestTipJarInfo. A successful OnTipJarInfoResponse stores the returned usage and calls
 * Refresh, which finds the scene's single WorldSDKConfig and validates against it.
 */
using System.Linq;
using RaldaVio.Bridge.Components;
using RaldaVio.Common.Response;
using RaldaVio.SDK.Editor.Configs.Extensions;
using RaldaVio.SDK.Editor.Controllers;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using WorldSDKConfig = RaldaVio.SDK.Configs.WorldSDKConfig;
using TipJarUsage = RaldaVio.SDK.Configs.TipJarUsage;
using static RaldaVio.SDK.Editor.Configs.Extensions.WorldSDKConfigExtension;

namespace RaldaVio.Bridge.Editor.Components
{
    [CustomEditor(typeof(DorranixTipJar))]
    public partial class DorranixTipJarEditor : DorranixCustomEditor<DorranixTipJar>
    {
        private bool _infoIsLoading;
        /// <summary>
        /// Starts as an empty usage, so Refresh has a value to validate before any info response
        /// arrives.
        /// </summary>
        private TipJarUsage _tipJarUsage = new TipJarUsage();
        private WorldSDKConfig _worldSDKConfig;
        private string _validationError;
        private IssueInfo _tipJarIssue;

        public void OnDisable()
        {
            // Mirrors the subscription in OnEnable, so the scene view stops calling OnSceneGui
            // once this editor is disabled.
            SceneView.duringSceneGui -= OnSceneGui;
        }

        public override void OnEnable()
        {
            base.OnEnable();

            SceneView.duringSceneGui += OnSceneGui;

            RefreshWithWait();
        }


        private static WorldSDKConfig GetWorldSdkConfig()
        {
            Scene scene = SceneManager.GetActiveScene();

            // Each root and its children are searched, and GetComponentsInChildren without
            // arguments skips inactive objects.
            var worldSdkConfigs = scene.GetRootGameObjects().SelectMany(go => go.GetComponentsInChildren<WorldSDKConfig>()).ToArray();

            // Both too many and no configs give null, and Refresh then stops before any
            // validation.
            if (worldSdkConfigs.Length > 1)
            {
                Debug.LogError("You can't add more than one World SDK config per scene");
                return null;
            }

            if (worldSdkConfigs.Length == 0)
            {
                Debug.LogError("TipJars can be used only in the worlds with configured sdk");
                return null;
            }

            return worldSdkConfigs[0];
        }

        public void Refresh()
        {
            _worldSDKConfig = GetWorldSdkConfig();

            if (_worldSDKConfig == null) return;

            // The component check runs first, and usage is checked against the config only when it
            // reports no issue, so one issue at most is kept.
            _tipJarIssue = WorldSDKConfigExtension.ValidateTipJarComponentsUsage().Item2;

            if (_tipJarIssue == null)
                _tipJarIssue = WorldSDKConfigExtension.ValidateTipJarUsage(_tipJarUsage, _worldSDKConfig);

            Repaint();
        }

        private void OnTipJarResponse(ResponseObject response)
        {
            // Statuses other than SUCCESSFUL and FAILED are ignored and leave the loading flag unchanged.
            switch ((ResponseStatus)response)
            {
                case ResponseStatus.SUCCESSFUL:
                    RequestTipJarInfo();
                    break;
                case ResponseStatus.FAILED:
                    _infoIsLoading = false;
                    // Only the error title is kept for display.
                    _validationError = response.Error.Title;
                    Repaint();
                    break;
                default:
                    return;
            }
        }

        private void OnTipJarInfoResponse(ResponseObject response)
        {
            // Cleared for every status, unlike OnTipJarResponse, which leaves the flag as it is
            // for statuses it ignores.
            _infoIsLoading = false;

            switch ((ResponseStatus)response)
            {
                case ResponseStatus.SUCCESSFUL:
                    _tipJarUsage = response.LoadAs<TipJarUsage>();
                    Refresh();
                    break;
                case ResponseStatus.FAILED:
                    // Falls back to an empty usage without calling Refresh, so the issue from the
                    // last validation stays in place.
                    _tipJarUsage = new TipJarUsage();
                    Repaint();
                    break;
                default:
                    return;
            }
        }

        protected override void Init()
        {
            SetColoredHeaderStyle(Color.darkBlue);
        }
    }
}
