/*
 * Turns voice amplification on over a distance or off, and sets level.
 */
namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerVoice
    {
        void EnableAmplify(float distance);
        void DisableAmplify();
        void SetVoiceLevel(float level);
    }
}
