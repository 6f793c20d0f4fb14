/*
 * Events for a player putting an outfit on or taking it off.
 */
using System;

namespace RaldaVio.Bridge.Player.Components
{
    public interface IDorranixPlayerWearable
    {
        event Action OnOutfitPutOn;
        event Action OnOutfitTakeOff;
    }
}
