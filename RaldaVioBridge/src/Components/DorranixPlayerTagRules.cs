/*
 * Hides or shows name tags for all players based on where the local player's head is. A global
 * flag gives the default state, and each listed area marks a zone where tags are always shown.
 * ApplyCurrentRules waits for the local player's info feature and a head from the base class,
 * checks the head against the areas, and pushes one result to every player in the container.
 */
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;
using System.Collections.Generic;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerTagRules : DorranixPlayerRulesBase<Area>
    {
        private IDorranixPlayerInfo _info;

        [SerializeField, HideInInspector] private bool _disableTag = false;
        [SerializeField, HideInInspector] private List<Area> _areas = new List<Area>();

        public bool DisableTag => _disableTag;

        public List<Area> Areas => _areas;

        public void SetDisablePlayerTagState(bool isDisabled)
        {
            _disableTag = isDisabled;
        }

        public void AddArea(Vector3 pos, Vector3 size)
        {
            if (_areas == null)
                return;

            _areas.Add(new Area(pos, size));
        }

        public void AddArea(Area area)
        {
            if (_areas == null)
                return;

            _areas.Add(area);
        }

        public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return;

            _areas[areaIndex] = new Area(pos, size);
        }

        public void UpdateArea(int areaIndex, Area area)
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
        /// For a bad index this returns default(Area) instead of throwing.
        /// </summary>
        public Area GetArea(int areaIndex)
        {
            if (_areas == null || (areaIndex < 0 || areaIndex >= _areas.Count))
                return default(Area);

            return _areas[areaIndex];
        }

        protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
        {
            base.OnLocalPlayerAdded(dorranixPlayer);
            _info = dorranixPlayer?.Features.Info;
        }

        protected override void ApplyCurrentRules()
        {
            if (_info == null || _body?.Head == null)
                return;

            // The global setting holds unless the head is inside an area.
            var disableTag = _disableTag;

            foreach (var area in _areas)
            {
                if (IsPointInArea(_body.Head.position, area) == false)
                    continue;

                // Any one matching area forces tags on, so the first match is enough to stop.
                disableTag = false;
                break;
            }

            // Every player, the local one included, gets the same state, decided only by the local
            // head position.
            foreach (var player in _container.AllPlayers)
            {
                player.Features.Info.SetPlayerTagDisableState(disableTag);
            }
        }
    }
}
