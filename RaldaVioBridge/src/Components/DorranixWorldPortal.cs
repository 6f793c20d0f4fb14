/*
 * Points to a target world by id and optionally starts a transition when the local player's head
 * enters one of its areas. Start creates the runtime IDorranixWorldPortal and hooks the local
 * player's body. About every 0.1 s of fixed time, FixedUpdate checks the head against the areas.
 * Each in-area change is sent to the runtime portal, and a transition is requested only when the
 * head moves from outside to inside after the previous state was known.
 */
using System.Collections.Generic;
using UnityEngine;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Components
{
	[DisallowMultipleComponent]
	public class DorranixWorldPortal : DorranixControlComponent
	{
		/// <summary>
		/// Seconds of fixed time between area checks.
		/// </summary>
		private const float CHECK_INTERVAL = 0.1f;
		
		[SerializeField] [HideInInspector] private int _worldId;
		[SerializeField] [HideInInspector] private string _worldName;
		[SerializeField] [HideInInspector] private bool _isAreaTransitionEnabled;
		[SerializeField] [HideInInspector] private List<Area> _areas = new List<Area>();
		[SerializeField] [HideInInspector] private bool _isPortalHidden;
		
		private IDorranixPlayersContainer _container;
		private IDorranixPlayerBody _body;
		private float _checkTimer;
		/// <summary>
		/// Cleared on reset so the next check only records the state; a player who spawns or is
		/// re-enabled inside an area is not sent anywhere.
		/// </summary>
		private bool _isAreaStateKnown;
		private bool _isPlayerInArea;
		/// <summary>
		/// The last value sent to the runtime portal, so SetPlayerInArea is called only when that
		/// value changes.
		/// </summary>
		private bool _isPlayerInAreaReported;
		
		private IDorranixWorldPortal _worldPortal;
		
		public int WorldId => _worldId;
		public string WorldName => _worldName;
		public bool IsAreaTransitionEnabled => _isAreaTransitionEnabled;
		public List<Area> Areas => _areas;
		public bool IsPortalHidden => _isPortalHidden;
		
		public void SetWorld(int worldId)
		{
			// Negative ids become 0; for example, -5 becomes 0. The cached name is cleared, and
			// RequestTransition refuses an id of 0.
			worldId = Mathf.Max(0, worldId);
			if (worldId == _worldId)
			{
				return;
			}

			_worldId = worldId;
			_worldName = string.Empty;
			_worldPortal?.SetWorld(_worldId);
		}

		public void SetAreaTransitionState(bool isEnabled)
		{
			// Only stored; the next check either starts testing areas or reports the player out
			// and forgets the state.
			_isAreaTransitionEnabled = isEnabled;
		}

		public void SetPortalHiddenState(bool isHidden)
		{
			if (isHidden == _isPortalHidden)
			{
				return;
			}

			_isPortalHidden = isHidden;
			_worldPortal?.SetPortalHidden(_isPortalHidden);
		}

		public void RequestTransition()
		{
			// A transition needs a positive world id and a runtime portal.
			if (_worldId <= 0 || _worldPortal == null)
			{
				return;
			}

			_worldPortal.RequestTransition();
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
		
		public Area GetArea(int areaIndex)
		{
			if (_areas == null || areaIndex < 0 || areaIndex >= _areas.Count)
			{
				return default;
			}

			return _areas[areaIndex];
		}
		
		private void Start()
		{
			_worldPortal = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.WORLD_PORTAL, this) as IDorranixWorldPortal;
			_worldPortal?.Initialize(_worldId, _isPortalHidden);

			_container = DorranixBridge.PlayersContainer;
			if (_container == null)
			{
				return;
			}

			_container.OnLocalPlayerAdded += OnLocalPlayerAdded;
			// Handles a local player that already exists, since the event will not fire for it.
			if (_container.LocalPlayer != null)
			{
				OnLocalPlayerAdded(_container.LocalPlayer);
			}
		}

		/// <summary>
		/// Reports the player out and forgets the state, so re-enabling the portal inside an area
		/// does not trigger a transition at once.
		/// </summary>
		private void OnDisable()
		{
			ReportPlayerInArea(false);
			_isAreaStateKnown = false;
		}

		private void OnDestroy()
		{
			_worldPortal?.Clear();
			if (_container != null)
			{
				_container.OnLocalPlayerAdded -= OnLocalPlayerAdded;
			}
		}

		private void OnLocalPlayerAdded(IDorranixPlayer dorranixPlayer)
		{
			// A new player body makes the previous in-area state meaningless, so the next check
			// only records it.
			_body = dorranixPlayer?.References?.Body;
			_isAreaStateKnown = false;
		}

		private void FixedUpdate()
		{
			if (_body == null)
			{
				// Reported every fixed step while no body exists, but sent only once because
				// ReportPlayerInArea skips repeated values.
				ReportPlayerInArea(false);
				return;
			}

			_checkTimer += Time.fixedDeltaTime;
			if (_checkTimer < CHECK_INTERVAL)
			{
				return;
			}

			_checkTimer = 0f;
			CheckAreaTransition();
		}

		private void CheckAreaTransition()
		{
			if (!_isAreaTransitionEnabled || _body.Head == null)
			{
				_isAreaStateKnown = false;
				ReportPlayerInArea(false);
				return;
			}

			var isPlayerInArea = IsPointInAnyArea(_body.Head.position);
			ReportPlayerInArea(isPlayerInArea);
			
			// For example, if the first check after spawning finds the head inside, nothing is
			// requested. Leaving and entering again then requests a transition.
			if (_isAreaStateKnown && isPlayerInArea && !_isPlayerInArea)
			{
				RequestTransition();
			}

			_isPlayerInArea = isPlayerInArea;
			_isAreaStateKnown = true;
		}

		private void ReportPlayerInArea(bool isInArea)
		{
			if (isInArea == _isPlayerInAreaReported || _worldPortal == null)
			{
				return;
			}

			_isPlayerInAreaReported = isInArea;
			_worldPortal.SetPlayerInArea(isInArea);
		}

		private bool IsPointInAnyArea(Vector3 point)
		{
			if (_areas == null)
			{
				return false;
			}

			foreach (var area in _areas)
			{
				if (IsPointInArea(point, area))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Tests an axis-aligned box centred on Pos with full extents Size, bounds included. The
		/// head's world position is compared directly, so Pos is in world coordinates and the
		/// portal's own rotation has no effect. For example, Pos (0,0,0) with Size (2,4,2) covers y
		/// from -2 to 2.
		/// </summary>
		private bool IsPointInArea(Vector3 point, Area area)
		{
			var halfSize = area.Size * 0.5f;
			return point.x >= area.Pos.x - halfSize.x && point.x <= area.Pos.x + halfSize.x
				&& point.y >= area.Pos.y - halfSize.y && point.y <= area.Pos.y + halfSize.y
				&& point.z >= area.Pos.z - halfSize.z && point.z <= area.Pos.z + halfSize.z;
		}
	}
}
