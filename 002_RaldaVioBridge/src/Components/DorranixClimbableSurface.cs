using RaldaVio.ComponentAPI;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
	/// <summary>
	/// Has no logic of its own; it only holds an IDorranixClimbableSurface reference.
	/// </summary>
	[DisallowMultipleComponent]
	public class DorranixClimbableSurface : DorranixControlComponent
	{
		private IDorranixClimbableSurface _climbableSurface;

		private void Start()
		{
			_climbableSurface = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.CLIMBABLE_SURFACE, this) as IDorranixClimbableSurface;
			_climbableSurface?.Initialize(gameObject);
		}

		private void OnDestroy()
		{
			_climbableSurface?.Clear();
		}
	}
}
