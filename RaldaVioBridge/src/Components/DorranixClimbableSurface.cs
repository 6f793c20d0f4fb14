using RaldaVio.ComponentAPI;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
	/// <summary>
	/// Creates its IDorranixClimbableSurface counterpart on Start and clears it on destroy.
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
