/*
 * Unity component that gets its player implementation from DorranixBridge.ComponentsFactory in
 * Start and passes the inspector settings to Initialize. It subscribes to the player's events and
 * raises each one again through OnEventReceived. In OnDestroy it unsubscribes and calls Clear. An
 * audio settings component, if one is linked, is connected after Initialize. Every public method
 * only forwards to the player. Most queries fall back to false, zero, an empty string or null when
 * there is no player, but IsPaused and IsFinished fall back to true.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RaldaVio.Bridge.Components
{
	/// <summary>
	/// Facade over IDorranixVideoPlayer that forwards every call. While _videoPlayer is null,
	/// commands do nothing and queries return fixed fallbacks: false, zero, an empty string or
	/// null.
	/// </summary>
	public class DorranixVideoPlayer : DorranixControlComponent
	{
		/// <summary>
		/// Read once, in Start, to pass to Initialize. Editing this field later has no effect on
		/// the player; use SetAndPrepareLink instead.
		/// </summary>
		[SerializeField]
		[Tooltip("URL or file path to the video content")]
		private string _link = string.Empty;

		[SerializeField]
		[Tooltip("Start playing the video automatically when loaded")]
		private bool _autoPlay = false;

		[SerializeField]
		[Tooltip("Repeat the video continuously when it reaches the end")]
		private bool _loop = false;

		/// <summary>
		/// The Range attribute limits the value only in the inspector. SetVolume forwards any value
		/// unchanged.
		/// </summary>
		[SerializeField]
		[Range(0, 1)]
		[Tooltip("Volume level for video audio (0 = muted, 1 = full volume)")]
		private float _volume = 1.0f;

		[SerializeField]
		[Tooltip("Show built-in video player controls")]
		private bool _useNativeControls = false;

		[SerializeField]
		[Tooltip("Enable rendering video to additional mesh surfaces")]
		private bool _enableAdditionalRenderTargets = false;

		/// <summary>
		/// These arrays and their enable flags are passed to Initialize together, even when a flag
		/// is false.
		/// </summary>
		[SerializeField]
		[Tooltip("Additional mesh renderers to display the video content on. Only the specified material on each mesh will display the video content, and that material will be replaced with a custom video material")]
		private DorranixRenderTarget[] _additionalRenderTargets;

		[SerializeField]
		[Tooltip("Enable routing video audio to additional AudioSource components")]
		private bool _enableAdditionalAudioSources = false;

		[SerializeField]
		[Tooltip("Additional AudioSource components to play the video audio through. Useful for spatial audio or custom audio processing")]
		private DorranixAudioSource[] _additionalAudioSources;

		/// <summary>
		/// Read only in Start. An object set through ConnectAudioSettings after Start is stored but
		/// never linked to the player.
		/// </summary>
		[SerializeField, HideInInspector]
		private DorranixVideoPlayerAudioSettings _audioSettings;

		/// <summary>
		/// Stays null if the factory is unset or returns an object that does not implement
		/// IDorranixVideoPlayer. In that case every forwarding method uses its fallback.
		/// </summary>
		private IDorranixVideoPlayer _videoPlayer;
		public UnityEvent<DorranixVideoEvent> OnEventReceived;

		public void ConnectAudioSettings(DorranixVideoPlayerAudioSettings audioSettings)
		{
			_audioSettings = audioSettings;
		}

		private void Start()
		{
			// The ?. operator covers a missing factory, and the as cast gives null for an object
			// of the wrong type. Both cases end at the early return.
			_videoPlayer = DorranixBridge.ComponentsFactory?.CreateComponent(ComponentType.VIDEO_PLAYER, this) as IDorranixVideoPlayer;
			if (_videoPlayer == null)
			{
				return;
			}

			// Subscribing before Initialize means any event the player raises while initializing
			// is already forwarded.
			_videoPlayer.OnEventReceived += ReceiveEvent;
			_videoPlayer.Initialize(_link, _autoPlay, _loop, _volume, _useNativeControls, _enableAdditionalRenderTargets, _additionalRenderTargets, _enableAdditionalAudioSources, _additionalAudioSources);
			// Connected after Initialize, so the settings read the AudioSource from a player that
			// has already been initialized.
			if (_audioSettings != null)
			{
				_audioSettings.ConnectVideoPlayer(_videoPlayer);
			}
		}

		private void OnDestroy()
		{
			if (_videoPlayer == null)
			{
				return;
			}

			// Unsubscribes before Clear, so no event raised while clearing reaches
			// OnEventReceived.
			_videoPlayer.OnEventReceived -= ReceiveEvent;
			_videoPlayer.Clear();
		}

		private void ReceiveEvent(DorranixVideoEvent videoEvent)
		{
			OnEventReceived?.Invoke(videoEvent);
		}

		public void SetAndPrepareLink(string link)
		{
			_videoPlayer?.SetLinkAndPrepare(link);
		}

		public void SetAutoPlay(bool isAutoPlay)
		{
			_videoPlayer?.SetAutoPlay(isAutoPlay);
		}

		public bool IsBuffering()
		{
			return _videoPlayer?.IsBuffering() ?? false;
		}

		public string MediaPath()
		{
			return _videoPlayer?.MediaPath() ?? string.Empty;
		}

		public void SetVolume(float value)
		{
			_videoPlayer?.SetVolume(value);
		}

		public void MuteAudio(bool mute)
		{
			_videoPlayer?.MuteAudio(mute);
		}

		public bool IsMuted()
		{
			return _videoPlayer?.IsMuted() ?? false;
		}

		public float GetVolume()
		{
			return _videoPlayer?.GetVolume() ?? 0f;
		}

		public void SetLooping(bool looping)
		{
			_videoPlayer?.SetLooping(looping);
		}

		public bool IsLooping()
		{
			return _videoPlayer?.IsLooping() ?? false;
		}

		public bool CanPlay() {
			return _videoPlayer?.CanPlay() ?? false;
		}

		public void WaitUntilPrepareAndPlay()
		{
			_videoPlayer?.WaitUntilPrepareAndPlay();
		}

		public void Reload()
		{
			_videoPlayer?.Reload();
		}

		public void Sync()
		{
			_videoPlayer?.Sync();
		}

		public void Play()
		{
			_videoPlayer?.Play();
		}

		public bool IsPlaying()
		{
			return _videoPlayer?.IsPlaying() ?? false;
		}

		public void Pause()
		{
			_videoPlayer?.Pause();
		}

		/// <summary>
		/// Falls back to true when there is no player, so a caller treats a missing player as
		/// paused rather than playing.
		/// </summary>
		public bool IsPaused()
		{
			return _videoPlayer?.IsPaused() ?? true;
		}

		public void Stop()
		{
			_videoPlayer?.Stop();
		}

		/// <summary>
		/// Also falls back to true, so a missing player counts as finished.
		/// </summary>
		public bool IsFinished()
		{
			return _videoPlayer?.IsFinished() ?? true;
		}

		public bool IsSeeking()
		{
			return _videoPlayer?.IsSeeking() ?? false;
		}

		public void Seek(double time)
		{
			_videoPlayer?.Seek(time);
		}

		public void Rewind()
		{
			_videoPlayer?.Rewind();
		}

		public double GetCurrentTime()
		{
			return _videoPlayer?.GetCurrentTime() ?? 0d;
		}

		public double GetDuration()
		{
			return _videoPlayer?.GetDuration() ?? 0d;
		}

		public void CloseMedia()
		{
			_videoPlayer?.CloseMedia();
		}

		/// <summary>
		/// Returns null when there is no player or the player has no texture. Callers must check
		/// the result before using it.
		/// </summary>
		public Texture GetTexture()
		{
			return _videoPlayer?.GetTexture();
		}

		public void SetProgress(float progress)
		{
			_videoPlayer?.SetProgress(progress);
		}

		public void ReleaseControl()
		{
			_videoPlayer?.ReleaseControl();
		}

		public void TakeControl()
		{
			_videoPlayer?.TakeControl();
		}

		public bool IsHost()
		{
			return _videoPlayer?.IsHost() ?? false;
		}

		public bool IsLive()
		{
			return _videoPlayer?.IsLive() ?? false;
		}

		public string GetHostName()
		{
			return _videoPlayer?.GetHostName() ?? string.Empty;
		}

		public bool CanTakeControl()
		{
			return _videoPlayer?.CanTakeControl() ?? false;
		}

		public bool IsProgressChanging()
		{
			return _videoPlayer?.IsProgressChanging() ?? false;
		}
	}
}
