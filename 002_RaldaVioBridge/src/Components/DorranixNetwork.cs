using RaldaVio.Bridge.Network;
using UnityEngine;
using UnityEngine.Events;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Exposes network state to scenes. Without a bridge network, Status is DISCONNECTED and both
    /// flags are false.
    /// </summary>
    public class DorranixNetwork : MonoBehaviour
    {
        public UnityEvent Connected;
        public UnityEvent Disconnected;
        public UnityEvent JoinedToGameSession;
        public UnityEvent LeaveFromGameSession;

        public ConnectionStatus Status => DorranixBridge.Network?.Status ?? ConnectionStatus.DISCONNECTED;
        public bool IsConnected => DorranixBridge.Network?.IsConnected ?? false;
        public bool IsHost => DorranixBridge.Network?.IsHost ?? false;
    }
}
