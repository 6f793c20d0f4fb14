/*
 * Groups one player's identity properties, body references and feature controls into one object.
 */
using RaldaVio.Bridge.Player.Components;

namespace RaldaVio.Bridge.Player
{
    public interface IDorranixPlayer
    {
        IDorranixPlayerProperties Properties { get; }
        IDorranixPlayerReferences References { get; }
        IDorranixPlayerFeatures Features { get; }
    }
}
