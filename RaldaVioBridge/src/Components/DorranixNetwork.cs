/*
 * Exposes the bridge network's connection and game-session events as inspector-wired UnityEvents
 * and reads its status, falling back to DISCONNECTED and false when no network exists. Start
 * captures the network once and forwards its four events to it. OnDestroy unsubscribes from that
 * same captured instance, so a network that appears only after Start is never hooked.
 */
using RaldaVio.Bridge.Network;
using UnityEngine;
using UnityEngine.Events;

namespace RaldaVio.Bridge.Components
{
    public class DorranixNetwork : MonoBehaviour
    {
        public UnityEvent Connected;
        public UnityEvent Disconnected;
        public UnityEvent JoinedToGameSession;
        public UnityEvent LeaveFromGameSession;

        /// <summary>
        /// Kept so OnDestroy removes handlers from the exact object they were added to.
        /// </summary>
        private IDorranixNetwork _network;

        public ConnectionStatus Status => DorranixBridge.Network?.Status ?? ConnectionStatus.DISCONNECTED;
        public bool IsConnected => DorranixBridge.Network?.IsConnected ?? false;
        public bool IsHost => DorranixBridge.Network?.IsHost ?? false;

        private void Start()
        {
            _network = DorranixBridge.Network;
            if (_network == null)
                return;

            _network.OnConnected += Connected.Invoke;
            _network.OnDisconnected += Disconnected.Invoke;
            _network.OnJoinedToGameSession += JoinedToGameSession.Invoke;
            _network.OnLeaveFromGameSession += LeaveFromGameSession.Invoke;
        }

        private void OnDestroy()
        {
            if (_network == null)
                return;

            // Removal works because a new delegate to the same UnityEvent's Invoke compares equal
            // to the one added in Start.
            _network.OnConnected -= Connected.Invoke;
            _network.OnDisconnected -= Disconnected.Invoke;
            _network.OnJoinedToGameSession -= JoinedToGameSession.Invoke;
            _network.OnLeaveFromGameSession -= LeaveFromGameSession.Invoke;
        }
    }
}
