using System;

namespace RaldaVio.Bridge.Network
{
    [Serializable]
    public enum ConnectionStatus
    {
        /// <summary>
        /// As the first member it has value 0, so a default ConnectionStatus reads as
        /// INITIALIZATION.
        /// </summary>
        INITIALIZATION,

        /// <summary>
        /// Values follow member order, so inserting or reordering members changes their numbers.
        /// </summary>
        DISCONNECTED,
        /// <summary> Connection starting. </summary>
        CONNECTING,

        /// <summary> A client is connected to the server. </summary>
        CONNECTED,

        /// <summary> Some connection error. </summary>
        FAILED,

        /// <summary> Server asigning to lobby. </summary>
        ENTERING_LOBBY,
        /// <summary>
        /// Joining a lobby has two phases. At first, your application will join the lobby.
        /// Once your application is in the lobby, the state will change and you could join a room.
        /// </summary>
        IN_LOBBY
    }
}
