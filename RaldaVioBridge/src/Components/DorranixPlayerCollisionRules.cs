/*
 * When enabled, turns off the local player's collision through its motion feature, except while
 * the player's head is inside one of the listed areas, where collision stays on. The motion
 * feature is captured when the local player is added. ApplyCurrentRules works out the wanted state
 * and calls SetCollisionDisableState only the first time or when that state changes.
 */
using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
	public class DorranixPlayerCollisionRules : DorranixPlayerRulesBase<Area>
	{
		[SerializeField] [HideInInspector] private bool _disableCollision;
		[SerializeField] [HideInInspector] private List<Area> _areas = new List<Area>();

		private IDorranixPlayerMotion _motion;
		private bool _lastAppliedCollisionDisabled;

		public bool DisableCollision => _disableCollision;
		public List<Area> Areas => _areas;

		public void SetDisableCollisionState(bool isDisabled)
		{
			// Only stores the flag; the motion feature sees it the next time ApplyCurrentRules
			// runs.
			_disableCollision = isDisabled;
		}
		
		public void AddArea(Vector3 pos, Vector3 size)
		{
			if (_areas == null)
			{
				return;
			}

			_areas.Add(new Area(pos, size));
		}
		
		public void AddArea(Area area)
		{
			if (_areas == null)
			{
				return;
			}

			_areas.Add(area);
		}
		
		/// <summary>
		/// An out-of-range index is ignored without error; for example, index 3 with three areas
		/// changes nothing.
		/// </summary>
		public void UpdateArea(int areaIndex, Vector3 pos, Vector3 size)
		{
			if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count)
			{
				return;
			}

			_areas[areaIndex] = new Area(pos, size);
		}
		
		public void UpdateArea(int areaIndex, Area area)
		{
			if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count)
			{
				return;
			}

			_areas[areaIndex] = area;
		}
		
		public void RemoveArea(int areaIndex)
		{
			if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count)
			{
				return;
			}

			_areas.RemoveAt(areaIndex);
		}
		
		public void ClearAllAreas()
		{
			if (_areas == null)
			{
				return;
			}

			_areas.Clear();
		}
		
		/// <summary>
		/// Returns default(Area) for a bad index instead of throwing.
		/// </summary>
		public Area GetArea(int areaIndex)
		{
			if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count)
			{
				return default;
			}

			return _areas[areaIndex];
		}

		protected override void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
		{
			base.OnLocalPlayerAdded(dorranixPlayer);
			
			_motion = dorranixPlayer?.Features.Motion;
		}

		protected override void ApplyCurrentRules()
		{
			// Nothing is applied until the local player's motion and body head are both known.
			if (_motion == null || _body?.Head == null)
			{
				return;
			}

			var shouldDisableCollision = _disableCollision;
			// Areas act as exemptions. For example, with the flag on and the head inside any area,
			// the computed state is false and collision stays on.
			if (shouldDisableCollision)
			{
				foreach (var area in _areas)
				{
					if (IsPointInArea(_body.Head.position, area))
					{
						shouldDisableCollision = false;
						break;
					}
				}
			}

			// For example, if true was sent last time and true is computed again, no call is made.
			if (_hasAppliedRules && _lastAppliedCollisionDisabled == shouldDisableCollision)
			{
				return;
			}

			_motion.SetCollisionDisableState(shouldDisableCollision);
			_lastAppliedCollisionDisabled = shouldDisableCollision;
			_hasAppliedRules = true;
		}
	}
}
