/*
 * Lets callers turn the player's falling animation off or on.
 */
namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerAnimation
    {
        void SetFallingAnimationDisabled(bool isDisabled);
    }
}
