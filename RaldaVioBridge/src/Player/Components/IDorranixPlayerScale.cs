/*
 * Sets the player's height, with separate values for non-XR and XR.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerScale
    {
        void SetHeight(float nonXRHeight, float XRHeight);
    }
}
