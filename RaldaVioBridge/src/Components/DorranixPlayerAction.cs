/*
 * Base for actions applied to one player; the trigger-args overload unwraps the player and
 * forwards it to the abstract overload.
 */
using RaldaVio.Bridge.Player;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{

    public abstract class DorranixPlayerAction : MonoBehaviour
    {
        public abstract void DoAction(IDorranixPlayer dorranixPlayer);

        public void DoAction(DorranixTriggerActionArgs actionArgs)
        {
            DoAction(actionArgs.Player);
        }
    }

}
