/*
 * Copies the skybox, sun light and ambient lighting chosen in the inspector onto the host
 * environment reached through DorranixBridge.Environment. ApplyEnvironment runs three optional
 * steps, each gated by its own flag, in a fixed order, then calls UpdateEnvironment on the host
 * whether or not any step ran. Awake runs this only when _setOnAwake is set; otherwise another
 * script has to call ApplyEnvironment.
 */
using RaldaVio.Bridge.Components;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Pushes the skybox, sun and ambient lighting set in the inspector to the host environment.
    /// Every step does nothing when DorranixBridge.Environment is null.
    /// </summary>
    public class DorranixEnvironment : MonoBehaviour
    {
        [SerializeField] private bool _setOnAwake;
        [SerializeField] private bool _applySkybox;
        [SerializeField] private Material _skybox;
        [SerializeField] private bool _applySunSource;
        [SerializeField] private Light _sunSource;

        [SerializeField] private bool _applyEnvironmentLighting;
        [SerializeField] private AmbientMode _ambientMode;
        /// <summary>
        /// Read only in Skybox ambient mode; the 0 to 8 range limits the inspector slider, not
        /// values set from code.
        /// </summary>
        [SerializeField, Range(0, 8)] private float _ambientIntensity = 1f;
        [SerializeField, ColorUsage(false, true)] private Color _ambientLightColor = Color.white;

        /// <summary>
        /// The three gradient colours are used only in Gradient mode, while _ambientLightColor
        /// above is used only in Color mode.
        /// </summary>
        [SerializeField, ColorUsage(false, true)] private Color _ambientSkyColor = Color.white;
        [SerializeField, ColorUsage(false, true)] private Color _ambientEquatorColor = Color.white;
        [SerializeField, ColorUsage(false, true)] private Color _ambientGroundColor = Color.white;

        private void Awake()
        {
            if (_setOnAwake)
                ApplyEnvironment();
        }

        public void ApplyEnvironment()
        {
            ApplySkybox();
            ApplySunSource();
            ApplyEnvironmentLighting();
            // Runs even when every apply flag is off, so the host refresh is always requested.
            UpdateEnvironment();
        }

        private void ApplySkybox()
        {
            if (!_applySkybox)
                return;

            // A null _skybox is passed on unchanged; the flag alone decides whether the call is
            // made.
            DorranixBridge.Environment?.SetSkybox(_skybox);
        }

        private void ApplySunSource()
        {
            if (!_applySunSource)
                return;

            DorranixBridge.Environment?.SetSunSource(_sunSource);
        }

        private void ApplyEnvironmentLighting()
        {
            if (!_applyEnvironmentLighting)
                return;

            switch (_ambientMode)
            {
                // Any other ambient mode makes no ambient call, but ApplyEnvironment still goes on
                // to UpdateEnvironment.
                default:
                    return;

                case AmbientMode.Skybox:
                    DorranixBridge.Environment?.SetAmbientModeSkybox(_ambientIntensity);
                    break;

                case AmbientMode.Gradient:
                    DorranixBridge.Environment?.SetAmbientModeGradient(_ambientSkyColor, _ambientEquatorColor, _ambientGroundColor);
                    break;

                case AmbientMode.Color:
                    DorranixBridge.Environment?.SetAmbientModeColor(_ambientLightColor);
                    break;
            }
        }

        private void UpdateEnvironment()
        {
            DorranixBridge.Environment?.UpdateEnvironment();
        }
    }
}
