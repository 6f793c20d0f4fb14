/*
 * Turns voice amplification on, with _amplifyDistance, or off for the given player, depending on
 * _amplify; a null player or voice feature does nothing.
 */
using UnityEngine;
using RaldaVio.Bridge.Player;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayerVoiceAmplifier : DorranixPlayerAction
    {
        [SerializeField] private bool _amplify = true;
        [SerializeField] private float _amplifyDistance = 200f;

        public override void DoAction(IDorranixPlayer dorranixPlayer)
        {
            var voice = dorranixPlayer?.Features?.Voice;

            if (_amplify == true)
            {
                voice?.EnableAmplify(_amplifyDistance);
            }
            else
            {
                voice?.DisableAmplify();
            }
        }
    }
}
