/*
 * Carries the eight keyboard options as one value. DorranixKeyboard builds it from its fields and
 * sends it to its runtime keyboard, and HasSameValues lets it skip re-sending settings that have
 * not changed.
 */
using System;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
	[Serializable]
	public struct DorranixKeyboardSettings
	{
		public bool IsHidden;
		public bool DuplicatedInput;
		public bool CanAttach;
		public bool ActivateImmediately;
		public bool DeactivateImmediately;
		public Vector3 OffsetPosition;
		public Vector3 OffsetRotation;
		public Transform AttachTransform;

		/// <summary>
		/// Unity's Vector3 == allows a very small tolerance, so nearly equal offsets count as the
		/// same.
		/// </summary>
		public bool HasSameValues(DorranixKeyboardSettings other)
		{
			return IsHidden == other.IsHidden
				&& DuplicatedInput == other.DuplicatedInput
				&& CanAttach == other.CanAttach
				&& ActivateImmediately == other.ActivateImmediately
				&& DeactivateImmediately == other.DeactivateImmediately
				&& OffsetPosition == other.OffsetPosition
				&& OffsetRotation == other.OffsetRotation
				&& AttachTransform == other.AttachTransform;
		}
	}
}
