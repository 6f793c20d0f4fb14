/*
 * Tracks session players: events for a local player added, any player added or removed, avatar
 * changes and outfit changes, plus the full list, count and local player.
 */
using System;
using System.Collections.Generic;

namespace RaldaVio.Bridge.Player
{
    public interface IDorranixPlayersContainer
    {
        event Action<IDorranixPlayer> OnLocalPlayerAdded;
        event Action<IDorranixPlayer> OnPlayerAdded;
        event Action<IDorranixPlayer> OnPlayerRemoved;
        event Action<IDorranixPlayer> OnPlayerAvatarChanged;
        event Action<IDorranixPlayer> OnPlayerOutfitPutOn;
        event Action<IDorranixPlayer> OnPlayerOutfitTakeOff;

        List<IDorranixPlayer> AllPlayers { get; }
        int PlayersCount { get; }
        IDorranixPlayer LocalPlayer { get; }

        /// <summary>
        /// Three lookups find one player by string id, by int PhotonId or by nickname.
        /// </summary>
        IDorranixPlayer GetPlayerByID(string userId);
        IDorranixPlayer GetPlayerByPhotonID(int photonId);
        IDorranixPlayer GetPlayerByNickName(string nickName);
    }
}
