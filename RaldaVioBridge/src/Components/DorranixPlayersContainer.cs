/*
 * Scene-side wrapper around the bridge's players container. Queries go to
 * DorranixBridge.PlayersContainer on every call and return 0 or null when it is absent. Events are
 * forwarded only from the container captured in Start, and OnDestroy removes them from that same
 * instance.
 */
using RaldaVio.Bridge.Player;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

namespace RaldaVio.Bridge.Components
{
    public class DorranixPlayersContainer : MonoBehaviour
    {
        /// <summary>
        /// Raised from the bridge container's matching events between Start and OnDestroy.
        /// </summary>
        public UnityEvent<IDorranixPlayer> LocalPlayerAdded;
        public UnityEvent<IDorranixPlayer> PlayerAdded;
        public UnityEvent<IDorranixPlayer> PlayerRemoved;

        /// <summary>
        /// Cached so unsubscription targets the object that was subscribed to, even if the bridge
        /// changes.
        /// </summary>
        private IDorranixPlayersContainer _container;

        public int PlayersCount => DorranixBridge.PlayersContainer?.PlayersCount ?? 0;
        public IDorranixPlayer LocalPlayer => DorranixBridge.PlayersContainer?.LocalPlayer;
        /// <summary>
        /// Null when there is no container, so callers must check it before iterating.
        /// </summary>
        public List<IDorranixPlayer> AllPlayers => DorranixBridge.PlayersContainer?.AllPlayers;

        public IDorranixPlayer GetPlayerByID(string userId)
        {
            return DorranixBridge.PlayersContainer?.GetPlayerByID(userId);
        }

        public IDorranixPlayer GetPlayerByNickname(string nickname)
        {
            // Forwards to GetPlayerByNickName; the parameter is passed through unchanged.
            return DorranixBridge.PlayersContainer?.GetPlayerByNickName(nickname);
        }

        private void Start()
        {
            _container = DorranixBridge.PlayersContainer;
            if (_container == null)
                return;

            _container.OnLocalPlayerAdded += LocalPlayerAdded.Invoke;
            _container.OnPlayerAdded += PlayerAdded.Invoke;
            _container.OnPlayerRemoved += PlayerRemoved.Invoke;
        }

        private void OnDestroy()
        {
            if (_container == null)
                return;

            _container.OnLocalPlayerAdded -= LocalPlayerAdded.Invoke;
            _container.OnPlayerAdded -= PlayerAdded.Invoke;
            _container.OnPlayerRemoved -= PlayerRemoved.Invoke;
        }
    }
}
