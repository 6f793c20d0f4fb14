/*
 * Lets callers hide or show the player tag through one flag.
 */
namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerInfo
    {
        void SetPlayerTagDisableState(bool isDisabled);
    }
}
