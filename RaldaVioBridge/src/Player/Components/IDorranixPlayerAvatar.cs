/*
 * Raises an event on avatar change and toggles VRIK leg movement.
 */
using System;

namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerAvatar
    {
        event Action OnAvatarChanged;
        void SetVRIKLegMovementDisabled(bool isDisabled);
    }
}
