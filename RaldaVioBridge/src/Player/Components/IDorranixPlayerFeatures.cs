namespace RaldaVio.Bridge.Player.Components
{
    /// <summary>
    /// Groups the player's feature controls, with one sub-interface for each area.
    /// </summary>
    public interface IDorranixPlayerFeatures
    {
        // Movement part is for Movement, Gravity, Jump, Flying, Gliding,
        //  Teleportation, etc
        IDorranixPlayerMotion Motion { get; }

        // Voice Amplify part
        IDorranixPlayerVoice Voice { get; }

        // Change player size
        IDorranixPlayerScale Scale { get; }

        // Events when player change avatar and VRIK settings
        IDorranixPlayerAvatar Avatar { get; }

        // Events when player puts on or takes off an outfit
        IDorranixPlayerWearable Wearable { get; }

        // Setting player pose
        IDorranixPlayerPoses Poses { get; }

        /// <summary>
        /// Holds the falling-animation switch.
        /// </summary>
        IDorranixPlayerAnimation Animation { get; }
        /// <summary>
        /// Holds the player tag disable switch.
        /// </summary>
        IDorranixPlayerInfo Info { get; }
    }
}
