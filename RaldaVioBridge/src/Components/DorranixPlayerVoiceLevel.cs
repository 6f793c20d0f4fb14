/*
 * Sets the given player's voice level to the inspector value; a null player, Features or Voice
 * skips the call.
 */
using UnityEngine;
using RaldaVio.Bridge.Player;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerVoiceLevel : DorranixPlayerAction
    {
        [SerializeField, Range(0f, 1f)] private float _voiceLevel = 1f;

        public override void DoAction(IDorranixPlayer dorranixPlayer)
        {
            dorranixPlayer?.Features?.Voice?.SetVoiceLevel(_voiceLevel);
        }
    }
}
