namespace RaldaVio.Bridge.Player.Components
{
    /// <summary>
    /// The body transforms may stay unset for a few frames after the player is instantiated.
    /// </summary>
    public interface IDorranixPlayerReferences
    {
        // player body parts like head, hands, root, etc with transform references
        IDorranixPlayerBody Body { get; }
    }
}
