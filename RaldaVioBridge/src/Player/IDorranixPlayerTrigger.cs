/*
 * Gives access to the player this object is tied to.
 */
namespace RaldaVio.Bridge.Player
{
    public interface IDorranixPlayerTrigger
    {
        IDorranixPlayer Player { get; }
    }
}
