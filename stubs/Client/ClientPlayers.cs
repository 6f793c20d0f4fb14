// Stand-in for the platform client's players: a container raising its events, players with a body of transforms, and features recording their last settings.
using System;
using System.Collections.Generic;
using System.Linq;
using RaldaVio.Bridge.Player;
using RaldaVio.Bridge.Player.Components;
using UnityEngine;

namespace ClientStandIn
{
    public class ClientPlayersContainer : IDorranixPlayersContainer
    {
        private int _lastPhotonId;

        public event Action<IDorranixPlayer> OnLocalPlayerAdded;
        public event Action<IDorranixPlayer> OnPlayerAdded;
        public event Action<IDorranixPlayer> OnPlayerRemoved;
        public event Action<IDorranixPlayer> OnPlayerAvatarChanged;
        public event Action<IDorranixPlayer> OnPlayerOutfitPutOn;
        public event Action<IDorranixPlayer> OnPlayerOutfitTakeOff;

        public List<IDorranixPlayer> AllPlayers { get; } = new List<IDorranixPlayer>();
        public int PlayersCount => AllPlayers.Count;
        public IDorranixPlayer LocalPlayer => AllPlayers.FirstOrDefault(p => p.Properties.IsLocal);

        public IDorranixPlayer GetPlayerByID(string userId) => AllPlayers.FirstOrDefault(p => p.Properties.Id == userId);
        public IDorranixPlayer GetPlayerByPhotonID(int photonId) => AllPlayers.FirstOrDefault(p => p.Properties.PhotonId == photonId);
        public IDorranixPlayer GetPlayerByNickName(string nickName) => AllPlayers.FirstOrDefault(p => p.Properties.NickName == nickName);

        public ClientPlayer AddPlayer(string nickName, bool isLocal, Vector3 position)
        {
            var player = new ClientPlayer(nickName, ++_lastPhotonId, isLocal, position);
            AllPlayers.Add(player);
            OnPlayerAdded?.Invoke(player);
            if (isLocal) OnLocalPlayerAdded?.Invoke(player);
            return player;
        }

        public void RemovePlayer(ClientPlayer player)
        {
            if (!AllPlayers.Remove(player)) return;
            OnPlayerRemoved?.Invoke(player);
            UnityEngine.Object.Destroy(player.Root.gameObject);
        }
    }

    /// <summary>
    /// One player: its root carries the trigger collider, the head sits 1.6 above the root and
    /// moves with it. The features keep the last values given, and Calls records every call but
    /// SetVRIKLegMovementDisabled, SetPose and SetFallingAnimationDisabled.
    /// </summary>
    public class ClientPlayer : IDorranixPlayer, IDorranixPlayerProperties, IDorranixPlayerReferences, IDorranixPlayerBody,
        IDorranixPlayerFeatures, IDorranixPlayerMotion, IDorranixPlayerVoice, IDorranixPlayerScale, IDorranixPlayerAvatar,
        IDorranixPlayerWearable, IDorranixPlayerPoses, IDorranixPlayerAnimation, IDorranixPlayerInfo
    {
        public ClientPlayer(string nickName, int photonId, bool isLocal, Vector3 position)
        {
            NickName = nickName;
            Id = "user-" + photonId;
            PhotonId = photonId;
            IsLocal = isLocal;
            Root = new GameObject("Player " + nickName, typeof(BoxCollider), typeof(ClientPlayerTrigger)).transform;
            Root.GetComponent<ClientPlayerTrigger>().Player = this;
            Root.position = position;
            Neck = Part("Neck", 1.5f);
            Head = Part("Head", 1.6f);
            LeftHand = Part("LeftHand", 1f);
            RightHand = Part("RightHand", 1f);
        }

        private Transform Part(string partName, float height)
        {
            var part = new GameObject(partName).transform;
            part.SetParent(Root);
            part.localPosition = new Vector3(0f, height, 0f);
            return part;
        }

        public List<string> Calls { get; } = new List<string>();

        private void Record(string call) => Calls.Add(call);

        public IDorranixPlayerProperties Properties => this;
        public IDorranixPlayerReferences References => this;
        public IDorranixPlayerFeatures Features => this;

        public string NickName { get; }
        public string Id { get; }
        public int PhotonId { get; }
        public bool IsLocal { get; }

        public IDorranixPlayerBody Body => this;
        public Transform Root { get; }
        public Transform Head { get; }
        public Transform Neck { get; }
        public Transform LeftHand { get; }
        public Transform RightHand { get; }

        public IDorranixPlayerMotion Motion => this;
        public IDorranixPlayerVoice Voice => this;
        public IDorranixPlayerScale Scale => this;
        public IDorranixPlayerAvatar Avatar => this;
        public IDorranixPlayerWearable Wearable => this;
        public IDorranixPlayerPoses Poses => this;
        public IDorranixPlayerAnimation Animation => this;
        public IDorranixPlayerInfo Info => this;

        // Motion
        public (float nonXR, float locomotion, float nonXRSprint) MovementSpeed { get; private set; }
        public float GlideSpeed { get; private set; }
        public (float nonXR, float XR) Gravity { get; private set; }
        public (float nonXR, float XR) Jump { get; private set; }
        public (float distance, float cooldown, Gradient ray) Teleportation { get; private set; }
        public bool TeleportationDisabled { get; private set; }
        public bool CollisionDisabled { get; private set; }
        public bool FlyModeDisabled { get; private set; }
        public bool GlideDisabled { get; private set; }

        /// <summary>Moves the root (and the body with it) at once, then reports done.</summary>
        public void DoTeleportToPoint(Vector3 position, Vector3 rotation, Action done = null)
        {
            Record($"DoTeleportToPoint{position}");
            Root.position = position;
            Root.eulerAngles = rotation;
            done?.Invoke();
        }

        public void SetMovementSpeed(float nonXRSpeed, float locomotionSpeed, float nonXRSprintSpeed)
        {
            Record($"SetMovementSpeed({nonXRSpeed}, {locomotionSpeed}, {nonXRSprintSpeed})");
            MovementSpeed = (nonXRSpeed, locomotionSpeed, nonXRSprintSpeed);
        }

        public void SetGlideSpeed(float speed)
        {
            Record($"SetGlideSpeed({speed})");
            GlideSpeed = speed;
        }

        public void SetGravity(float nonXRGravity, float XRGravity)
        {
            Record($"SetGravity({nonXRGravity}, {XRGravity})");
            Gravity = (nonXRGravity, XRGravity);
        }

        public void SetJump(float nonXRJump, float XRJump)
        {
            Record($"SetJump({nonXRJump}, {XRJump})");
            Jump = (nonXRJump, XRJump);
        }

        public void SetTeleportation(float distance, float cooldown, Gradient rayGradient)
        {
            Record($"SetTeleportation({distance}, {cooldown})");
            Teleportation = (distance, cooldown, rayGradient);
        }

        public void SetTeleportationDisableState(bool isDisabled)
        {
            Record($"SetTeleportationDisableState({isDisabled})");
            TeleportationDisabled = isDisabled;
        }

        public void SetCollisionDisableState(bool isDisabled)
        {
            Record($"SetCollisionDisableState({isDisabled})");
            CollisionDisabled = isDisabled;
        }

        public void SetFlyModeDisableState(bool isDisabled)
        {
            Record($"SetFlyModeDisableState({isDisabled})");
            FlyModeDisabled = isDisabled;
        }

        public void SetGlideDisableState(bool isDisabled)
        {
            Record($"SetGlideDisableState({isDisabled})");
            GlideDisabled = isDisabled;
        }

        // Voice, scale, avatar, wearable, poses, animation, info
        public float? AmplifyDistance { get; private set; }
        public float VoiceLevel { get; private set; } = 1f;
        public (float nonXR, float XR) Height { get; private set; }
        public bool VRIKLegMovementDisabled { get; private set; }
        public PoseType Pose { get; private set; } = PoseType.None;
        public bool FallingAnimationDisabled { get; private set; }
        public bool TagDisabled { get; private set; }

        public event Action OnAvatarChanged;
        public event Action OnOutfitPutOn;
        public event Action OnOutfitTakeOff;

        public void EnableAmplify(float distance)
        {
            Record($"EnableAmplify({distance})");
            AmplifyDistance = distance;
        }

        public void DisableAmplify()
        {
            Record("DisableAmplify()");
            AmplifyDistance = null;
        }

        public void SetVoiceLevel(float level)
        {
            Record($"SetVoiceLevel({level})");
            VoiceLevel = level;
        }

        public void SetHeight(float nonXRHeight, float XRHeight)
        {
            Record($"SetHeight({nonXRHeight}, {XRHeight})");
            Height = (nonXRHeight, XRHeight);
        }

        public void SetVRIKLegMovementDisabled(bool isDisabled) => VRIKLegMovementDisabled = isDisabled;
        public void SetPose(PoseType pose) => Pose = pose;
        public void SetFallingAnimationDisabled(bool isDisabled) => FallingAnimationDisabled = isDisabled;

        public void SetPlayerTagDisableState(bool isDisabled)
        {
            Record($"SetPlayerTagDisableState({isDisabled})");
            TagDisabled = isDisabled;
        }
    }

    /// <summary>Marks a player's collider, so trigger actions can tell players from other objects.</summary>
    public class ClientPlayerTrigger : MonoBehaviour, IDorranixPlayerTrigger
    {
        public IDorranixPlayer Player { get; set; }
    }
}
