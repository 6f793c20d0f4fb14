/*
 * Gives static, null-tolerant access to host services held by one protected static instance. Every
 * accessor returns null quietly when there is no instance, and logs an error and returns null when
 * the instance exists but that service is unset. This class itself never assigns _instance or the
 * service fields; they are protected, so a subclass can.
 */
using RaldaVio.Bridge.Environment;
using RaldaVio.Bridge.LocalStorage;
using RaldaVio.Bridge.Network;
using RaldaVio.Bridge.Player;
using RaldaVio.ComponentAPI;
using System;
using UnityEngine;
using UnityEngine.UI;
using RaldaVio.Bridge.Components;

namespace RaldaVio.Bridge
{
    public class DorranixBridge
    {
        protected static DorranixBridge _instance = null;
        protected IDorranixPlayersContainer _container = null;
        protected IDorranixNetwork _network = null;
        protected IDorranixEnvironment _environment = null;
        protected IDorranixWorldsLocalStorage _localStorage = null;
        protected IDorranixComponentsFactory _componentsFactory = null;

        /// <summary>
        /// Checked first by every accessor, so a scene with no bridge instance runs without errors.
        /// </summary>
        protected static bool HasInstance => _instance != null;

        public static IDorranixPlayersContainer PlayersContainer
        {
            get
            {
                // No log here, unlike a missing service below.
                if (!HasInstance) return null;

                var container = _instance._container;
                if (container == null)
                {
                    // Logs on every access, so DorranixNetwork-style properties such as Status,
                    // IsConnected and IsHost each add an error per read while the service is
                    // absent.
                    DorranixBridgeDebug.LogError("[Bridge] players container was not found");
                    return null;
                }

                return container;
            }
        }

        public static IDorranixNetwork Network
        {
            get
            {
                if (!HasInstance) return null;

                var network = _instance._network;
                if (network == null)
                {
                    DorranixBridgeDebug.LogError("[Bridge] network was not found");
                    return null;
                }

                return network;
            }
        }

        public static IDorranixEnvironment Environment
        {
            get
            {
                if (!HasInstance) return null;

                var environment = _instance._environment;
                if (environment == null)
                {
                    DorranixBridgeDebug.LogError("[Bridge] environment was not found");
                    return null;
                }

                return environment;
            }
        }

        public static IDorranixWorldsLocalStorage LocalStorage
        {
            get
            {
                if (!HasInstance) return null;

                var localStorage = _instance._localStorage;
                if (localStorage == null)
                {
                    DorranixBridgeDebug.LogError("[Bridge] LocalStorage was not found");
                    return null;
                }

                return localStorage;
            }
        }

        public static IDorranixComponentsFactory ComponentsFactory
        {
            get
            {
                if (!HasInstance) return null;

                var componentsFactory = _instance._componentsFactory;
                if (componentsFactory == null)
                {
                    DorranixBridgeDebug.LogError("[Bridge] components factory was not found");
                    return null;
                }

                return componentsFactory;
            }
        }
    }
}
