using UnityEngine;

namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerBody
    {
        // keep in mind these references can take few frames to be set as they are instantiated
        Transform Root { get; } //  player root body transform
        /// <summary>
        /// Like Root, these may stay unset for a few frames while the body is instantiated.
        /// </summary>
        Transform Head { get; }
        Transform Neck { get; }
        Transform LeftHand { get; }
        Transform RightHand { get; }
    }
}
