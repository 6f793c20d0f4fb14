/*
 * Read-only position and size, implemented by both MovementSpeedArea and TeleportationArea.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public interface IArea
    {
        Vector3 Pos { get; }
        Vector3 Size { get; }
    }
}
