/*
 * Holds a global avatar height pair, for non-XR and XR, plus a list of box areas that override it,
 * with all heights set through constructors or setters clamped to 0.6 to 5. When the base class
 * reports the local player, its scale feature is stored. ApplyCurrentRules then tests the local
 * head position against every area, lets the last matching area win, and sets the height only if
 * the chosen rule has ApplyHeight true.
 */
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerAvatarHeightRules : DorranixPlayerRulesBase<DorranixPlayerAvatarHeightRules.AvatarHeightArea>
    {
        public const float MIN_HEIGHT = 0.6f;
        public const float MAX_HEIGHT = 5f;
        public const float DEFAULT_HEIGHT = 1.58f;

        private IDorranixPlayerScale _scale;

        [SerializeField, HideInInspector] private bool _globalApplyHeight;
        [SerializeField, HideInInspector] private float _globalNonXRHeight = DEFAULT_HEIGHT;
        [SerializeField, HideInInspector] private float _globalXRHeight = DEFAULT_HEIGHT;
        [SerializeField, HideInInspector] private List<AvatarHeightArea> _areas = new List<AvatarHeightArea>();

        public bool GlobalApplyHeight => _globalApplyHeight;

        public float GlobalNonXRHeight => _globalNonXRHeight;

        public float GlobalXRHeight => _globalXRHeight;

        public List<AvatarHeightArea> Areas => _areas;

        public void SetGlobalApplyHeight(bool applyHeight)
        {
            _globalApplyHeight = applyHeight;
        }

        public void SetGlobalNonXRHeight(float nonXRHeight)
        {
            _globalNonXRHeight = ClampValue(nonXRHeight);
        }

        public void SetGlobalXRHeight(float XRHeight)
        {
            _globalXRHeight = ClampValue(XRHeight);
        }

        /// <summary>
        /// Example: 0.2 becomes 0.6, 7 becomes 5, and 1.58 is kept as it is.
        /// </summary>
        public static float ClampValue(float value)
        {
            return Mathf.Clamp(value, MIN_HEIGHT, MAX_HEIGHT);
        }

        /// <summary>
        /// The struct constructor clamps both heights, so stored areas stay within range.
        /// </summary>
        public void AddArea(Vector3 pos, Vector3 size, bool applyHeight, float nonXRHeight, float XRHeight)
        {
            if (_areas == null)
                return;

            _areas.Add(new AvatarHeightArea(pos, size, applyHeight, nonXRHeight, XRHeight));
        }

        public void AddArea(AvatarHeightArea area)
        {
            if (_areas == null)
                return;

            _areas.Add(area);
        }

        /// <summary>
        /// An out-of-range index is ignored silently; nothing is added or logged.
        /// </summary>
        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size, bool applyHeight, float nonXRHeight, float XRHeight)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return;

            _areas[areaIndex] = new AvatarHeightArea(pos, size, applyHeight, nonXRHeight, XRHeight);
        }

        public void UpdateArea(int areaIndex, AvatarHeightArea area)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return;

            _areas[areaIndex] = area;
        }

        public void RemoveArea(int areaIndex)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return;

            _areas.RemoveAt(areaIndex);
        }

        public void ClearAllAreas()
        {
            if (_areas == null)
                return;

            _areas.Clear();
        }

        /// <summary>
        /// For a bad index this returns default(AvatarHeightArea), which has zero heights and
        /// ApplyHeight false and is not the same as AvatarHeightArea.Default().
        /// </summary>
        public AvatarHeightArea GetArea(int areaIndex)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return default(AvatarHeightArea);

            return _areas[areaIndex];
        }

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            _scale = dorranixPlayer?.Features.Scale;
        }

        protected override void ApplyCurrentRules()
        {
            // Stays idle until a local player has supplied a scale feature and the base class has
            // a body with a head.
            if (_scale == null || _body?.Head == null)
                return;

            // The global values are the fallback when the head is in no area.
            var applyHeight = _globalApplyHeight;
            var nonXRHeight = _globalNonXRHeight;
            var XRHeight = _globalXRHeight;

            // There is no break, so when areas overlap the one later in the list wins; if areas 0
            // and 2 both contain the head, area 2's values are used.
            foreach (var area in _areas)
            {
                if (IsPointInArea(_body.Head.position, area.Area) == false)
                    continue;

                applyHeight = area.ApplyHeight;
                nonXRHeight = area.NonXRHeight;
                XRHeight = area.XRHeight;
            }

            // If the winning rule has ApplyHeight false, no height is set and the previous height
            // stays, even when the global flag is true.
            if (applyHeight == true)
            {
                _scale.SetHeight(nonXRHeight, XRHeight);
            }
        }

        /// <summary>
        /// Fields are public, so writing them directly skips the clamping the constructors apply.
        /// </summary>
        [Serializable]
        public struct AvatarHeightArea : IArea
        {
            public Area Area;
            public bool ApplyHeight;
            public float NonXRHeight;
            public float XRHeight;

            public AvatarHeightArea(Vector3 pos, Vector3 size, bool applyHeight, float nonXRHeight, float XRHeight)
            {
                Area = new Area(pos, size);
                ApplyHeight = applyHeight;
                NonXRHeight = ClampValue(nonXRHeight);
                this.XRHeight = ClampValue(XRHeight);
            }

            public AvatarHeightArea(Area area, bool applyHeight, float nonXRHeight, float XRHeight)
            {
                Area = area;
                ApplyHeight = applyHeight;
                NonXRHeight = ClampValue(nonXRHeight);
                this.XRHeight = ClampValue(XRHeight);
            }

            public Vector3 Pos => Area.Pos;

            public Vector3 Size => Area.Size;

            public static AvatarHeightArea Default()
            {
                return new AvatarHeightArea(Area.Default(), false, DEFAULT_HEIGHT, DEFAULT_HEIGHT);
            }
        }
    }
}
