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
	}
}
