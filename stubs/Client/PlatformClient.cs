// Stand-in for the platform's client as host: a DorranixBridge subclass that sets the instance and its network, environment and components factory.
using System;
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Environment;
using RaldaVio.Bridge.Network;
using RaldaVio.Bridge.Player;
using RaldaVio.ComponentAPI;
using UnityEngine;

namespace ClientStandIn
{
    /// <summary>
    /// The host. Attach makes it the bridge's instance; a service property set to null leaves the
    /// host without that service. It gives no local storage.
    /// </summary>
    public class PlatformClient : DorranixBridge
    {
        public PlatformClient()
        {
            _container = new ClientPlayersContainer();
            _network = new ClientNetwork();
            _environment = new ClientEnvironment();
            _componentsFactory = new ClientComponentsFactory();
        }

        public ClientPlayersContainer Players { get => _container as ClientPlayersContainer; set => _container = value; }
        public ClientNetwork Net { get => _network as ClientNetwork; set => _network = value; }
        public ClientEnvironment Env { get => _environment as ClientEnvironment; set => _environment = value; }
        public ClientComponentsFactory Factory { get => _componentsFactory as ClientComponentsFactory; set => _componentsFactory = value; }

        public PlatformClient Attach()
        {
            _instance = this;
            return this;
        }

        public static void Detach() => _instance = null;
    }

    /// <summary>Connection and game-session state, changed by the host's calls, each raising its event.</summary>
    public class ClientNetwork : IDorranixNetwork
    {
        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action OnJoinedToGameSession;
        public event Action OnLeaveFromGameSession;

        public ConnectionStatus Status { get; private set; } = ConnectionStatus.INITIALIZATION;
        public bool IsConnected => Status >= ConnectionStatus.CONNECTED && Status != ConnectionStatus.FAILED;
        public bool IsHost { get; private set; }

        public void Connect()
        {
            Status = ConnectionStatus.CONNECTED;
            OnConnected?.Invoke();
        }

        public void Disconnect()
        {
            LeaveGameSession();
            Status = ConnectionStatus.DISCONNECTED;
            OnDisconnected?.Invoke();
        }

        public void JoinGameSession(bool isHost)
        {
            Status = ConnectionStatus.IN_LOBBY;
            IsHost = isHost;
            OnJoinedToGameSession?.Invoke();
        }

        public void LeaveGameSession()
        {
            if (Status != ConnectionStatus.IN_LOBBY) return;
            Status = ConnectionStatus.CONNECTED;
            IsHost = false;
            OnLeaveFromGameSession?.Invoke();
        }
    }

    /// <summary>Keeps the skybox, sun and ambient lighting it is given; UpdateEnvironment counts the updates.</summary>
    public class ClientEnvironment : IDorranixEnvironment
    {
        public Material Skybox { get; private set; }
        public Light Sun { get; private set; }
        public AmbientMode? Mode { get; private set; }
        public float AmbientIntensity { get; private set; }
        public Color[] AmbientColors { get; private set; }
        public int Updates { get; private set; }

        public void SetSkybox(Material skybox) => Skybox = skybox;
        public void SetSunSource(Light light) => Sun = light;

        public void SetAmbientModeSkybox(float intensity)
        {
            Mode = AmbientMode.Skybox;
            AmbientIntensity = intensity;
        }

        public void SetAmbientModeGradient(Color skyColor, Color equatorColor, Color groundColor)
        {
            Mode = AmbientMode.Gradient;
            AmbientColors = new[] { skyColor, equatorColor, groundColor };
        }

        public void SetAmbientModeColor(Color lightColor)
        {
            Mode = AmbientMode.Color;
            AmbientColors = new[] { lightColor };
        }

        public void UpdateEnvironment() => Updates++;
    }
}
