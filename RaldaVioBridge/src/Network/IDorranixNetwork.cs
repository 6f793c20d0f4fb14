/*
 * Exposes connection events, session join and leave events, the current ConnectionStatus, and the
 * IsHost flag.
 */
using System;


namespace RaldaVio.Bridge.Network
{
    public interface IDorranixNetwork
    {
        event Action OnConnected;
        event Action OnDisconnected;
        event Action OnJoinedToGameSession;
        event Action OnLeaveFromGameSession;
        bool IsConnected { get; }
        ConnectionStatus Status { get;  }

        bool IsHost { get;}
    }
}
