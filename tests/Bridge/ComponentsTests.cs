using System.Collections.Generic;
using System.Linq;
using ClientStandIn;
using RaldaVio.Bridge.Components;
using RaldaVio.Bridge.Network;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using Xunit;

namespace Tests.Bridge
{
    public class ComponentsTests : BridgeTest
    {
        [Fact]
        public void WorldPortal_SetsWorldHidesRequests_AndTransitionsOnEnteringAnAreaFromOutside()
        {
            // The true flag marks the local player, as the "local Ann" entry in the network test
            // shows; Ann starts at the centre of the area added below.
            var ann = Host.Players.AddPlayer("Ann", true, new Vector3(20f, 0f, 0f));
            var portal = Add<DorranixWorldPortal>(("_worldId", 42), ("_isAreaTransitionEnabled", true));
            portal.AddArea(new Vector3(20f, 0f, 0f), new Vector3(4f, 4f, 4f));
            portal.gameObject.SendMessage("Start");
            var counterpart = Created<ClientWorldPortal>();
            // Start creates the counterpart with the saved world id, and the portal is not hidden.
            Assert.Equal((42, false), (counterpart.WorldId, counterpart.IsPortalHidden));

            portal.SetWorld(7);
            portal.SetPortalHiddenState(true);
            // A request is expected to reach the counterpart at once, recording world 7 as one
            // transition.
            portal.RequestTransition();
            Assert.Equal((7, true), (counterpart.WorldId, counterpart.IsPortalHidden));
            Assert.Equal(new[] { 7 }, counterpart.Transitions);

            // Ann is already inside the area at the first check, so she counts as in the area but
            // adds no transition: only entering from outside does.
            FixedSteps(portal.gameObject);
            Assert.True(counterpart.IsPlayerInArea);
            Assert.Single(counterpart.Transitions);
            // Moving her to the origin takes her out of the 4-unit box around (20, 0, 0); the move
            // to (21, 0, 1) brings her back in, so the second round of steps adds a second
            // transition to world 7.
            ann.Root.position = Vector3.zero;
            FixedSteps(portal.gameObject);
            ann.Root.position = new Vector3(21f, 0f, 1f);
            FixedSteps(portal.gameObject);
            Assert.Equal(new[] { 7, 7 }, counterpart.Transitions);

            // A negative world id is expected to reach the counterpart as 0, and this request adds
            // no transition: the count stays at 2.
            portal.SetWorld(-3);
            portal.RequestTransition();
            Assert.Equal((0, 2), (counterpart.WorldId, counterpart.Transitions.Count));
            // Destroying the game object is expected to clear the counterpart.
            Object.Destroy(portal.gameObject);
            Assert.True(counterpart.IsCleared);
        }

        [Fact]
        public void TriggerAction_FiltersPlayersLocalAndLayer_AndRunsTheWiredPlayerActions()
        {
            var ann = Host.Players.AddPlayer("Ann", true, Vector3.zero);
            var bea = Host.Players.AddPlayer("Bea", false, Vector3.zero);
            var trigger = Add<DorranixTriggerAction>();
            var zone = trigger.gameObject;
            var teleport = Load(zone.AddComponent<DorranixPlayerTeleport>(), ("_teleportPosition", new Vector3(0f, 0f, -5f)));
            var amplifier = zone.AddComponent<DorranixPlayerVoiceAmplifier>();
            var level = Load(zone.AddComponent<DorranixPlayerVoiceLevel>(), ("_voiceLevel", 0.4f));
            var passed = new List<int>();
            // Listeners are added as persistent ones through UnityEventTools because the next test
            // shows that listeners added with AddListener are never called.
            DorranixTriggerEvent Wire(DorranixTriggerEventContainer container, params UnityEngine.Events.UnityAction<DorranixTriggerActionArgs>[] calls)
            {
                var evt = new DorranixTriggerEvent { Event = new DorranixTriggerActionUnityEvent() };
                foreach (var call in calls) UnityEventTools.AddPersistentListener(evt.Event, call);
                container.Events.Add(evt);
                return evt;
            }
            // Enter events need a player: the rock is skipped, and Bea's enter runs the teleport
            // that moves her to (0, 0, -5).
            Wire(trigger.OnTrigerEnterEvents, teleport.DoAction).IsPlayerCheck = true;
            var stay = Wire(trigger.OnTrigerStayEvents, amplifier.DoAction, level.DoAction);
            // Stay events need a player who is also the local one, so only Ann's stay runs the
            // amplifier and the voice level; Bea's stay leaves her AmplifyDistance null.
            stay.IsPlayerCheck = stay.IsMyCheck = true;
            var exit = Wire(trigger.OnTrigerExitEvents, args => passed.Add(args.Layer));
            // Exit events need layer 4: the rock, on the default layer 0, is filtered out, and
            // only the water's exit records its layer.
            exit.IsHaveLayerCondition = true;
            exit.LayerCondition = 4;
            var rock = new GameObject("Rock", typeof(BoxCollider)).GetComponent<Collider>();
            // The object initializer sets layer 4 before GetComponent fetches the collider.
            var water = new GameObject("Water", typeof(BoxCollider)) { layer = 4 }.GetComponent<Collider>();

            zone.SendMessage("OnTriggerEnter", rock);
            zone.SendMessage("OnTriggerEnter", bea.Root.GetComponent<Collider>());
            zone.SendMessage("OnTriggerStay", bea.Root.GetComponent<Collider>());
            zone.SendMessage("OnTriggerStay", ann.Root.GetComponent<Collider>());
            zone.SendMessage("OnTriggerExit", rock);
            zone.SendMessage("OnTriggerExit", water.GetComponent<Collider>());

            Assert.Equal(new Vector3(0f, 0f, -5f), bea.Root.position);
            // 200 is the amplify distance the amplifier gives with no saved value, and 0.4 is the
            // saved voice level.
            Assert.Equal((200f, 0.4f), (ann.AmplifyDistance.Value, ann.VoiceLevel));
            Assert.Null(bea.AmplifyDistance);
            Assert.Equal(new[] { 4 }, passed);
        }

        [Fact]
        public void TriggerAction_DispatchesNothing_WhenOnlyRuntimeListenersExist()
        {
            var trigger = Add<DorranixTriggerAction>();
            var evt = new DorranixTriggerEvent { Event = new DorranixTriggerActionUnityEvent() };
            var calls = 0;
            evt.Event.AddListener(args => calls++);
            trigger.OnTrigerEnterEvents.Events.Add(evt);

            trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock", typeof(BoxCollider)).GetComponent<Collider>());

            // With no persistent listener on the event, nothing is dispatched, so the counter
            // stays at 0.
            Assert.Equal(0, calls);
        }

        [Fact]
        public void Environment_AppliesOnAwake_AndEachAmbientMode()
        {
            var skybox = new Material((Shader)null);
            var sun = new GameObject("Sun").AddComponent<Light>();
            // _setOnAwake makes Awake apply every enabled section at once, so one Awake gives one
            // environment update.
            var environment = Add<DorranixEnvironment>(("_setOnAwake", true), ("_applySkybox", true), ("_skybox", skybox), ("_applySunSource", true),
                ("_sunSource", sun), ("_applyEnvironmentLighting", true), ("_ambientMode", AmbientMode.Gradient), ("_ambientGroundColor", Color.black));
            var env = Host.Env;

            environment.gameObject.SendMessage("Awake");
            Assert.Equal((skybox, sun, AmbientMode.Gradient, 1), (env.Skybox, env.Sun, env.Mode.Value, env.Updates));
            // Gradient mode is expected to set three ambient colours: the two that were not saved
            // stay white, and the saved black ground colour comes last.
            Assert.Equal(new[] { Color.white, Color.white, Color.black }, env.AmbientColors);

            // Load changes fields on the live component; ApplyEnvironment then uses the new values
            // without another Awake.
            Load(environment, ("_ambientMode", AmbientMode.Skybox), ("_ambientIntensity", 2.5f));
            environment.ApplyEnvironment();
            Assert.Equal((AmbientMode.Skybox, 2.5f), (env.Mode.Value, env.AmbientIntensity));
            Load(environment, ("_ambientMode", AmbientMode.Color), ("_ambientLightColor", Color.red), ("_applySkybox", false));
            environment.ApplyEnvironment();
            // Color mode sets a single ambient colour; three applies in all (Awake plus two
            // explicit calls) give Updates = 3.
            Assert.Equal((AmbientMode.Color, Color.red, 3), (env.Mode.Value, env.AmbientColors.Single(), env.Updates));

            // A second environment with skybox application on but a null skybox is expected to
            // leave the first skybox in place.
            Load(Add<DorranixEnvironment>(("_applySkybox", true)), ("_skybox", null)).gameObject.SendMessage("Awake");
            Assert.Same(skybox, env.Skybox);
        }

        [Fact]
        public void NetworkAndPlayersFacades_RaiseTheirEventsUntilDestroyed()
        {
            var network = Add<DorranixNetwork>();
            var players = network.gameObject.AddComponent<DorranixPlayersContainer>();
            var raised = new List<string>();
            network.Connected.AddListener(() => raised.Add("connected"));
            network.Disconnected.AddListener(() => raised.Add("disconnected"));
            network.JoinedToGameSession.AddListener(() => raised.Add("joined"));
            network.LeaveFromGameSession.AddListener(() => raised.Add("left"));
            players.LocalPlayerAdded.AddListener(p => raised.Add("local " + p.Properties.NickName));
            players.PlayerAdded.AddListener(p => raised.Add("added " + p.Properties.NickName));
            players.PlayerRemoved.AddListener(p => raised.Add("removed " + p.Properties.NickName));
            // Start hooks the facades to the host, so the events that follow reach the listeners.
            network.gameObject.SendMessage("Start");

            Host.Net.Connect();
            Host.Net.JoinGameSession(true);
            // Joining with true makes this client the host, and the status after joining is
            // IN_LOBBY.
            Assert.Equal((ConnectionStatus.IN_LOBBY, true, true), (network.Status, network.IsConnected, network.IsHost));
            Host.Players.AddPlayer("Ann", true, Vector3.zero);
            var bea = Host.Players.AddPlayer("Bea", false, Vector3.zero);
            // PlayersCount counts both players, and GetPlayerByNickname returns the same player
            // object the host created.
            Assert.Equal((2, "Ann", bea), (players.PlayersCount, players.LocalPlayer.Properties.NickName, players.GetPlayerByNickname("Bea")));
            Host.Players.RemovePlayer(bea);
            // Disconnecting is expected to raise "left" before "disconnected".
            Host.Net.Disconnect();
            Object.Destroy(network.gameObject);
            Host.Net.Connect();
            // After the destroy, the reconnect and Cid's add and remove raise nothing, so the
            // expected list ends at "disconnected".
            Host.Players.RemovePlayer(Host.Players.AddPlayer("Cid", false, Vector3.zero));

            Assert.Equal(new[] { "connected", "joined", "added Ann", "local Ann", "added Bea", "removed Bea", "left", "disconnected" }, raised);
        }

        [Fact]
        public void Keyboard_HandsItsSettingsToTheCounterpart_OnlyOnChange()
        {
            var keyboard = Add<DorranixKeyboard>();
            // Reset is expected to set up the TMP_InputField that Start then hands to the
            // counterpart.
            keyboard.gameObject.SendMessage("Reset");
            keyboard.gameObject.SendMessage("Start");
            var counterpart = Created<ClientKeyboard>();
            Assert.Same(keyboard.GetComponent<TMP_InputField>(), counterpart.InputField);
            // Duplicated input is expected to be on by default.
            Assert.True(counterpart.Settings.DuplicatedInput);

            // Only changes are applied: the first hide counts (1), the repeated hide and the
            // unchanged settings add nothing, and the changed offset and attach transform count
            // (2).
            keyboard.SetHiddenState(true);
            keyboard.SetHiddenState(true);
            var settings = keyboard.GetKeyboardSettings();
            keyboard.SetKeyboardSettings(settings);
            settings.OffsetPosition = Vector3.up;
            settings.AttachTransform = keyboard.transform;
            keyboard.SetKeyboardSettings(settings);

            Assert.Equal(2, counterpart.Applied);
            // The settings read after hiding keep IsHidden, so the counterpart ends up hidden with
            // the same values.
            Assert.True(counterpart.Settings.HasSameValues(settings) && counterpart.Settings.IsHidden);
            Object.Destroy(keyboard.gameObject);
            Assert.True(counterpart.IsCleared);
        }

        [Fact]
        public void ItemsTipJarAndClimbableSurface_AreInitialisedAndClearedThroughTheirCounterparts()
        {
            var components = new Component[]
            {
                Add<DorranixAvatarInventoryItem>(("Id", "a1"), ("BundleId", "b1"), ("CanBeGrabbed", true)),
                Add<DorranixWearableInventoryItem>(("Id", "w1"), ("ItemType", DorranixInventoryItemType.Minted)),
                Add<DorranixBuildingInventoryItem>(("Id", "h1"), ("Width", 3f), ("NeedToSync", true)),
                Add<DorranixTipJar>(("Width", 0.5f)),
                Add<DorranixClimbableSurface>()
            };
            // Each component creates its counterpart on Start, in array order.
            foreach (var component in components) component.gameObject.SendMessage("Start");
            var created = Host.Factory.Created;

            var items = created.OfType<ClientInventoryItem>().ToArray();
            // Categories are expected as 0 for avatar, 1 for wearable and 3 for building items; an
            // unsaved BundleId comes through as an empty string and an unsaved CanBeGrabbed as
            // false.
            Assert.Equal(new[] { ("a1", "b1", 0, true), ("w1", "", 1, false), ("h1", "", 3, false) }, items.Select(i => (i.Id, i.BundleId, i.Category, i.CanBeGrabbed)));
            // A saved width of 3 gives a size of (3, 1.8): the height is not saved, so 1.8 comes
            // from the component's default.
            Assert.Equal((DorranixInventoryItemType.Minted, new Vector2(3f, 1.8f), true), (items[1].ItemType, items[2].Size, items[2].NeedToSync));
            // The tip jar passes its saved width of 0.5, and its unsaved height is expected to be
            // 0.4.
            Assert.Equal((0.5f, 0.4f), (created.OfType<ClientTipJar>().Single().Width, created.OfType<ClientTipJar>().Single().Height));
            Assert.Same(components[4].gameObject, created.OfType<ClientClimbableSurface>().Single().Surface);
            // Counterparts appear in the same order as the components and carry each component's
            // instance id.
            Assert.Equal(components.Select(c => c.GetInstanceID()), created.Select(c => c.InstanceId));

            foreach (var component in components) Object.Destroy(component.gameObject);
            // Destroying every game object is expected to clear every counterpart.
            Assert.All(created, c => Assert.True(c.IsCleared));
        }
    }
}
