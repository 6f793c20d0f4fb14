// Stand-in for the platform client's runtime components: the factory creating each control component's counterpart, and the counterparts keeping the state they are given.
using System;
using System.Collections.Generic;
using RaldaVio.Bridge;
using RaldaVio.Bridge.Components;
using RaldaVio.ComponentAPI;
using TMPro;
using UnityEngine;

namespace ClientStandIn
{
    public class ClientComponentsFactory : IDorranixComponentsFactory
    {
        public List<ClientComponent> Created { get; } = new List<ClientComponent>();

        /// <summary>The client has no audio player or browser, so those types get null.</summary>
        public IDorranixRuntimeComponent CreateComponent(ComponentType componentType, IDorranixControlComponent component)
        {
            var owner = (Component)component;
            ClientComponent created = componentType switch
            {
                ComponentType.VIDEO_PLAYER => new ClientVideoPlayer(owner.gameObject),
                ComponentType.WORLD_PORTAL => new ClientWorldPortal(),
                ComponentType.KEYBOARD => new ClientKeyboard(),
                ComponentType.TIP_JAR => new ClientTipJar(),
                ComponentType.INVENTORY_ITEM => new ClientInventoryItem(),
                ComponentType.CLIMBABLE_SURFACE => new ClientClimbableSurface(),
                _ => null
            };
            if (created == null) return null;
            created.InstanceId = owner.GetInstanceID();
            Created.Add(created);
            return created;
        }
    }

    public abstract class ClientComponent : IDorranixRuntimeComponent
    {
        public int InstanceId { get; set; }
        public bool IsInitialized { get; protected set; }
        public bool IsCleared { get; private set; }

        public virtual void Clear() => IsCleared = true;
    }

    /// <summary>Records the world, the hidden state, where the player stands and each transition asked for.</summary>
    public class ClientWorldPortal : ClientComponent, IDorranixWorldPortal
    {
        public int WorldId { get; private set; }
        public bool IsPortalHidden { get; private set; }
        public bool IsPlayerInArea { get; private set; }
        public List<int> Transitions { get; } = new List<int>();

        public void Initialize(int worldId, bool isPortalHidden)
        {
            WorldId = worldId;
            IsPortalHidden = isPortalHidden;
            IsInitialized = true;
        }

        public void SetWorld(int worldId) => WorldId = worldId;
        public void SetPortalHidden(bool isHidden) => IsPortalHidden = isHidden;
        public void RequestTransition() => Transitions.Add(WorldId);
        public void SetPlayerInArea(bool isInArea) => IsPlayerInArea = isInArea;
    }

    public class ClientKeyboard : ClientComponent, IDorranixKeyboard
    {
        public TMP_InputField InputField { get; private set; }
        public DorranixKeyboardSettings Settings { get; private set; }
        public int Applied { get; private set; }

        public void Initialize(TMP_InputField inputField, DorranixKeyboardSettings settings)
        {
            InputField = inputField;
            Settings = settings;
            IsInitialized = true;
        }

        public void ApplySettings(DorranixKeyboardSettings settings)
        {
            Settings = settings;
            Applied++;
        }
    }

    public class ClientTipJar : ClientComponent, IDorranixTipJar
    {
        public float Width { get; private set; }
        public float Height { get; private set; }

        public void Initialize(float width, float height)
        {
            Width = width;
            Height = height;
            IsInitialized = true;
        }
    }

    public class ClientInventoryItem : ClientComponent, IDorranixInventoryItem
    {
        public string Id { get; private set; }
        public string BundleId { get; private set; }
        public int Category { get; private set; }
        public DorranixInventoryItemType ItemType { get; private set; }
        public Vector2 Size { get; private set; }
        public bool CanBeGrabbed { get; private set; }
        public bool NeedToSync { get; private set; }

        public void Initialize(string id, string bundleId, int category, DorranixInventoryItemType itemType, float width, float height, bool canBeGrabbed, bool needToSync)
        {
            (Id, BundleId, Category, ItemType, Size, CanBeGrabbed, NeedToSync) = (id, bundleId, category, itemType, new Vector2(width, height), canBeGrabbed, needToSync);
            IsInitialized = true;
        }
    }

    public class ClientClimbableSurface : ClientComponent, IDorranixClimbableSurface
    {
        public GameObject Surface { get; private set; }

        public void Initialize(GameObject gameObject)
        {
            Surface = gameObject;
            IsInitialized = true;
        }
    }

    /// <summary>
    /// Prepares a link at once (the stand-in downloads nothing): Duration is what the host says the
    /// media lasts, Advance moves the clock. It keeps link, play/pause, volume, mute, time and
    /// control, plays through the AudioSource on the component's GameObject, and raises its events:
    /// Started on a link's first play, Unpaused each time playback runs.
    /// </summary>
    public class ClientVideoPlayer : ClientComponent, IDorranixVideoPlayer
    {
        private readonly AudioSource _audioSource;
        private bool _autoPlay;
        private bool _isPlaying;
        private bool _isPaused;
        private bool _isFinished;
        private bool _hasStarted;
        private double _time;
        private bool _positionalAudio;
        private Texture _texture;
        private bool _isHost;
        private string _hostName = string.Empty;

        public ClientVideoPlayer(GameObject owner)
        {
            _audioSource = owner.GetComponent<AudioSource>() ?? owner.AddComponent<AudioSource>();
        }

        public event Action<DorranixVideoEvent> OnEventReceived;

        public string Link { get; private set; } = string.Empty;
        public double Duration { get; set; }
        public bool Live { get; set; }
        public bool Buffering { get; set; }
        public int Syncs { get; private set; }
        public bool NativeControls { get; private set; }
        public DorranixRenderTarget[] RenderTargets { get; private set; }
        public DorranixAudioSource[] AudioSources { get; private set; }

        private void Raise(DorranixVideoEvent videoEvent) => OnEventReceived?.Invoke(videoEvent);

        public void Initialize(string link, bool autoPlay, bool loop, float volume, bool useNativeControls, bool enableAdditionalRenderTargets, DorranixRenderTarget[] additionalRenderTargets, bool enableAdditionalAudioSources, DorranixAudioSource[] additionalAudioSources)
        {
            _autoPlay = autoPlay;
            _audioSource.loop = loop;
            _audioSource.volume = volume;
            NativeControls = useNativeControls;
            RenderTargets = enableAdditionalRenderTargets ? additionalRenderTargets : new DorranixRenderTarget[0];
            AudioSources = enableAdditionalAudioSources ? additionalAudioSources : new DorranixAudioSource[0];
            IsInitialized = true;
            Raise(DorranixVideoEvent.Initialized);
            if (!string.IsNullOrEmpty(link)) SetLinkAndPrepare(link);
        }

        public void SetLinkAndPrepare(string link)
        {
            Link = link ?? string.Empty;
            _time = 0d;
            _isPlaying = _isPaused = _isFinished = _hasStarted = false;
            _texture = CanPlay() ? new Texture2D(16, 9) { name = Link } : null;
            if (!CanPlay()) return;
            Raise(DorranixVideoEvent.ReadyToPlay);
            if (_autoPlay) Play();
        }

        public void SetAutoPlay(bool isAutoPlay) => _autoPlay = isAutoPlay;
        public bool IsBuffering() => Buffering;
        public string MediaPath() => Link;

        public void SetVolume(float value) => _audioSource.volume = Mathf.Clamp01(value);
        public float GetVolume() => _audioSource.volume;

        public void MuteAudio(bool mute)
        {
            if (_audioSource.mute == mute) return;
            _audioSource.mute = mute;
            Raise(mute ? DorranixVideoEvent.Muted : DorranixVideoEvent.Unmuted);
        }

        public bool IsMuted() => _audioSource.mute;
        public void SetLooping(bool looping) => _audioSource.loop = looping;
        public bool IsLooping() => _audioSource.loop;
        public bool CanPlay() => Link.Length > 0;
        public void WaitUntilPrepareAndPlay() => Play();
        public void Reload() => SetLinkAndPrepare(Link);
        public void Sync() => Syncs++;

        public void Play()
        {
            if (!CanPlay() || _isPlaying) return;
            if (_isFinished) _time = 0d;
            _isPlaying = true;
            _isPaused = _isFinished = false;
            _audioSource.Play();
            if (!_hasStarted)
            {
                _hasStarted = true;
                Raise(DorranixVideoEvent.Started);
            }
            Raise(DorranixVideoEvent.Unpaused);
        }

        public bool IsPlaying() => _isPlaying;

        public void Pause()
        {
            if (!_isPlaying) return;
            _isPlaying = false;
            _isPaused = true;
            _audioSource.Pause();
            Raise(DorranixVideoEvent.Paused);
        }

        public bool IsPaused() => _isPaused;

        public void Stop()
        {
            _isPlaying = _isPaused = false;
            _time = 0d;
            _audioSource.Stop();
        }

        public bool IsFinished() => _isFinished;
        public bool IsSeeking() => false;

        public void Seek(double time)
        {
            Raise(DorranixVideoEvent.StartedSeeking);
            _time = Math.Clamp(time, 0d, Duration);
            Raise(DorranixVideoEvent.FinishedSeeking);
        }

        public void Rewind() => Seek(0d);
        public double GetCurrentTime() => _time;
        public double GetDuration() => Duration;

        /// <summary>The host's frame: a playing video advances; at the end it loops or finishes.</summary>
        public void Advance(double seconds)
        {
            if (!_isPlaying || Live) return;
            _time += seconds;
            if (_time < Duration) return;
            if (_audioSource.loop)
            {
                _time -= Duration;
                return;
            }
            _time = Duration;
            _isPlaying = false;
            _isFinished = true;
            Raise(DorranixVideoEvent.FinishedPlaying);
        }

        public void CloseMedia()
        {
            Raise(DorranixVideoEvent.Closing);
            Stop();
            Link = string.Empty;
            _texture = null;
        }

        public Texture GetTexture() => _texture;
        public AudioSource GetAudioSource() => _audioSource;

        public override void Clear()
        {
            CloseMedia();
            base.Clear();
        }

        public void SetPositionalAudio(bool positionalAudio) => _positionalAudio = positionalAudio;
        public bool GetPositionalAudio() => _positionalAudio;
        public void SetProgress(float progress) => Seek(progress * Duration);

        /// <summary>Control passes to the local player, whose nickname becomes the host name.</summary>
        public void TakeControl()
        {
            if (!CanTakeControl()) return;
            _isHost = true;
            _hostName = DorranixBridge.PlayersContainer?.LocalPlayer?.Properties.NickName ?? string.Empty;
            Raise(DorranixVideoEvent.HostChanged);
        }

        public void ReleaseControl()
        {
            if (!_isHost) return;
            _isHost = false;
            _hostName = string.Empty;
            Raise(DorranixVideoEvent.HostChanged);
        }

        public bool IsHost() => _isHost;
        public bool IsLive() => Live;
        public string GetHostName() => _hostName;
        public bool CanTakeControl() => !_isHost;
        public bool IsProgressChanging() => false;
    }
}
