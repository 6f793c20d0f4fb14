/*
 * Controls teleportation for the local player: whether it is disabled, plus its distance, cooldown
 * and ray gradient, taken from the global settings or from the last serialized box area that
 * contains the head. ApplyCurrentRules overrides the inherited rules hook, works out the effective
 * state, and skips the motion calls when that state matches what was last sent. Gradients are
 * compared through cached key arrays rather than by reference. When teleportation is disabled only
 * SetTeleportationDisableState is called; otherwise SetTeleportation follows with the chosen
 * settings. The motion feature is captured when the local player is added, and _body and
 * _hasAppliedRules come from the base class.
 */
using System;
using System.Collections.Generic;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerTeleportationRules : DorranixPlayerRulesBase<DorranixPlayerTeleportationRules.TeleportationArea>
    {
        /// <summary>
        /// Shared key arrays read by DefaultRayGradient; each call builds a new Gradient from them,
        /// so callers never share one default Gradient instance.
        /// </summary>
        private static readonly GradientColorKey[] DefaultColorKeys =
        {
            new GradientColorKey(new Color(0.365f, 0.494f, 1f, 1f), 0f),
            new GradientColorKey(new Color(0f, 0.961f, 0.902f, 1f), 1f)
        };

        private static readonly GradientAlphaKey[] DefaultAlphaKeys =
        {
            new GradientAlphaKey(0f, 0.085f),
            new GradientAlphaKey(0.78431374f, 0.479f)
        };

        /// <summary>
        /// Captured in OnLocalPlayerAdded; while it is null, ApplyCurrentRules returns early.
        /// </summary>
        private IDorranixPlayerMotion _motion;

        /// <summary>
        /// State last sent to the motion feature; the ray gradient is kept as key arrays, so the
        /// comparison works on key values rather than on Gradient identity.
        /// </summary>
        private bool _lastAppliedTeleportationDisabled;
        private float _lastAppliedDistance;
        private float _lastAppliedCooldown;
        private GradientColorKey[] _lastAppliedRayColorKeys;
        private GradientAlphaKey[] _lastAppliedRayAlphaKeys;

        /// <summary>
        /// Global state used while the head is in no area; any containing area turns teleportation
        /// back on whatever this flag says.
        /// </summary>
        [SerializeField][HideInInspector] private bool _disableTeleportation;
        [SerializeField][HideInInspector] private float _globalDistance = 1.0f;
        [SerializeField][HideInInspector] private float _globalCooldown = 1.0f;
        /// <summary>
        /// Each component starts with its own default Gradient from DefaultRayGradient;
        /// SetGlobalRayGradient stores its argument as given, including null.
        /// </summary>
        [SerializeField][HideInInspector] private Gradient _globalRayGradient = DefaultRayGradient();
        [SerializeField][HideInInspector] private List<TeleportationArea> _areas = new List<TeleportationArea>();

        /// <summary>
        /// One box override, made of its Area, distance, cooldown and ray gradient. The
        /// constructors clamp distance and cooldown with ClampValue and replace a null gradient
        /// with a new default; new TeleportationArea() gives zeros and a null gradient.
        /// </summary>
        [Serializable]
        public struct TeleportationArea : IArea
        {
            public Area Area;
            public float Distance;
            public float Cooldown;
            public Gradient RayGradient;

            public TeleportationArea(Vector3 pos, Vector3 size, float distance, float cooldown, Gradient rayGradient)
            {
                Area = new Area(pos, size);
                Distance = ClampValue(distance);
                Cooldown = ClampValue(cooldown);
                RayGradient = rayGradient ?? DefaultRayGradient();
            }

            public TeleportationArea(Area area, float distance, float cooldown, Gradient rayGradient)
            {
                Area = area;
                Distance = ClampValue(distance);
                Cooldown = ClampValue(cooldown);
                RayGradient = rayGradient ?? DefaultRayGradient();
            }

            public Vector3 Pos => Area.Pos;
            public Vector3 Size => Area.Size;

            /// <summary>
            /// Area.Default() with distance and cooldown at 1.0f and a fresh default gradient.
            /// </summary>
            public static TeleportationArea Default()
            {
                return new TeleportationArea(Area.Default(), 1.0f, 1.0f, DefaultRayGradient());
            }
        }

        public bool DisableTeleportation => _disableTeleportation;
        public float GlobalDistance => _globalDistance;
        public float GlobalCooldown => _globalCooldown;
        public Gradient GlobalRayGradient => _globalRayGradient;
        public List<TeleportationArea> Areas => _areas;

        /// <summary>
        /// Unlike the numeric setters, the flag and gradient setters store their values without any
        /// checking.
        /// </summary>
        public void SetDisableTeleportationState(bool isDisabled) => _disableTeleportation = isDisabled;
        public void SetGlobalDistance(float distance) => _globalDistance = ClampValue(distance);
        public void SetGlobalCooldown(float cooldown) => _globalCooldown = ClampValue(cooldown);
        public void SetGlobalRayGradient(Gradient rayGradient) => _globalRayGradient = rayGradient;

        /// <summary>
        /// Appends, so the new area wins over earlier overlapping ones; nothing happens when the
        /// list is null.
        /// </summary>
        public void AddArea(Vector3 pos, Vector3 size, float distance, float cooldown, Gradient rayGradient)
        {
            if (_areas == null) return;
            _areas.Add(new TeleportationArea(pos, size, distance, cooldown, rayGradient));
        }

        public void AddArea(TeleportationArea area)
        {
            if (_areas == null) return;
            _areas.Add(area);
        }

        /// <summary>
        /// Replaces the area in place and keeps its priority; out-of-range indices are ignored.
        /// </summary>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, float distance, float cooldown, Gradient rayGradient)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = new TeleportationArea(pos, size, distance, cooldown, rayGradient);
        }

        public void UpdateArea(int areaIndex, TeleportationArea area)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas[areaIndex] = area;
        }

        /// <summary>
        /// Later areas shift down one index.
        /// </summary>
        public void RemoveArea(int areaIndex)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return;
            _areas.RemoveAt(areaIndex);
        }

        public void ClearAllAreas()
        {
            if (_areas == null) return;
            _areas.Clear();
        }

        /// <summary>
        /// An out-of-range index returns the zero-initialized struct with a null RayGradient, not
        /// TeleportationArea.Default().
        /// </summary>
        public TeleportationArea GetArea(int areaIndex)
        {
            if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count) return new TeleportationArea();
            return _areas[areaIndex];
        }

        /// <summary>
        /// Builds a new Gradient on every call from the shared default keys.
        /// </summary>
        public static Gradient DefaultRayGradient()
        {
            Gradient defaultGradient = new Gradient();
            defaultGradient.SetKeys(DefaultColorKeys, DefaultAlphaKeys);
            return defaultGradient;
        }

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            _motion = dorranixPlayer?.Features.Motion;
        }

        /// <summary>
        /// Works out the effective state from the head position and forwards it only when it
        /// differs from what was last sent.
        /// </summary>
        protected override void ApplyCurrentRules()
        {
            if (_motion == null || _body?.Head == null)
            {
                return;
            }

            bool disableTeleportation = _disableTeleportation;
            float distance = _globalDistance;
            float cooldown = _globalCooldown;
            Gradient rayGradient = _globalRayGradient;

            // Example: teleportation is disabled globally and the head is in areas 1 and 3, so it
            // ends enabled with area 3's distance, cooldown and gradient, because the last match
            // overwrites earlier ones.
            foreach (var area in _areas)
            {
                if (IsPointInArea(_body.Head.position, area.Area))
                {
                    disableTeleportation = false;
                    distance = area.Distance;
                    cooldown = area.Cooldown;
                    rayGradient = area.RayGradient;
                }
            }

            // Order matters below: the disable state is sent first, and the settings are pushed
            // only while teleportation stays enabled.
            if (HasAppliedTeleportationState(disableTeleportation, distance, cooldown, rayGradient))
            {
                return;
            }

            _motion.SetTeleportationDisableState(disableTeleportation);
            if (!disableTeleportation)
            {
                _motion.SetTeleportation(distance, cooldown, rayGradient);
            }

            // Distance, cooldown and gradient are cached even when only the disable state was
            // sent; switching back to enabled still resends them because the cached disabled flag
            // differs.
            _lastAppliedTeleportationDisabled = disableTeleportation;
            _lastAppliedDistance = distance;
            _lastAppliedCooldown = cooldown;
            CacheRayGradient(rayGradient);
            _hasAppliedRules = true;
        }

        /// <summary>
        /// Returns true when nothing needs sending. No apply yet gives false, and a changed
        /// disabled flag gives false. If teleportation is still disabled the result is true and the
        /// other settings are ignored; if it is still enabled, distance, cooldown and gradient are
        /// compared.
        /// </summary>
        private bool HasAppliedTeleportationState(bool disableTeleportation, float distance, float cooldown, Gradient rayGradient)
        {
            if (!_hasAppliedRules)
            {
                return false;
            }

            if (_lastAppliedTeleportationDisabled != disableTeleportation)
            {
                return false;
            }

            if (disableTeleportation)
            {
                return true;
            }

            return HasAppliedTeleportationSettings(distance, cooldown, rayGradient);
        }

        private bool HasAppliedTeleportationSettings(float distance, float cooldown, Gradient rayGradient)
        {
            return _lastAppliedDistance == distance &&
                   _lastAppliedCooldown == cooldown &&
                   AreGradientsEqual(_lastAppliedRayColorKeys, _lastAppliedRayAlphaKeys, rayGradient);
        }

        /// <summary>
        /// Compares gradients by value. A null gradient matches only when both cached arrays are
        /// null; otherwise the key counts must match and each key's time and colour or alpha must
        /// be exactly equal, position by position. Example: the same keys but one alpha key moved
        /// from time 0.4 to 0.5 gives false.
        /// </summary>
        private static bool AreGradientsEqual(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys, Gradient gradient)
        {
            if (gradient == null)
            {
                return colorKeys == null && alphaKeys == null;
            }

            GradientColorKey[] gradientColorKeys = gradient.colorKeys;
            GradientAlphaKey[] gradientAlphaKeys = gradient.alphaKeys;
            // The cached arrays are null only when the last applied gradient was null, which never
            // matches a non-null gradient.
            if (colorKeys == null || alphaKeys == null)
            {
                return false;
            }

            if (colorKeys.Length != gradientColorKeys.Length ||
                alphaKeys.Length != gradientAlphaKeys.Length)
            {
                return false;
            }

            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (colorKeys[i].time != gradientColorKeys[i].time ||
                    colorKeys[i].color != gradientColorKeys[i].color)
                {
                    return false;
                }
            }

            for (int i = 0; i < alphaKeys.Length; i++)
            {
                if (alphaKeys[i].time != gradientAlphaKeys[i].time ||
                    alphaKeys[i].alpha != gradientAlphaKeys[i].alpha)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Stores the gradient's key arrays for AreGradientsEqual, or nulls when the gradient is
        /// null.
        /// </summary>
        private void CacheRayGradient(Gradient rayGradient)
        {
            _lastAppliedRayColorKeys = rayGradient != null ? rayGradient.colorKeys : null;
            _lastAppliedRayAlphaKeys = rayGradient != null ? rayGradient.alphaKeys : null;
        }
    }
}
