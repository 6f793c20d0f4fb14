/*
 * Teleports the given player to a fixed inspector position and rotation through its motion
 * feature. When the move completes, it raises _teleportDone, logging any exception a listener
 * throws instead of passing it on to the motion code.
 */
using RaldaVio.Bridge.Player;
using UnityEngine.Events;
using UnityEngine;
using System;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerTeleport : DorranixPlayerAction
    {
        [SerializeField] private Vector3 _teleportPosition;
        [SerializeField] private Vector3 _teleportRotation;
        [SerializeField] private UnityEvent _teleportDone;

        public override void DoAction(IDorranixPlayer dorranixPlayer)
        {
            // A null player, or a missing Features or Motion, skips the teleport and the
            // completion event.
            if (dorranixPlayer != null)
            {
                dorranixPlayer.Features?.Motion?.DoTeleportToPoint(_teleportPosition, _teleportRotation, TeleportDone);
            }
        }

        private void TeleportDone()
        {
            try
            {
                _teleportDone?.Invoke();
            }
            catch (Exception ex)
            {
                ex.Log("[DorranixPlayerTeleport] TeleportDone failed");
            }
        }
    }
}
