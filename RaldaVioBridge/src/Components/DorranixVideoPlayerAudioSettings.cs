/*
 * Keeps the inspector audio settings and applies them to the AudioSource provided by the video
 * player. ConnectVideoPlayer must run first: it stores the player, caches its AudioSource once,
 * and calls ApplySettings only when _useDefaultAudioSettings is false. GetSettings goes the other
 * way and copies the live values back into the serialized fields. Every setter clamps to the same
 * bounds as its field's Range and does nothing while the cached source is null. Each getter then
 * returns a fixed fallback, and some of these differ from the field defaults. Positional audio
 * goes through the player, not the AudioSource.
 */
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
	/// <summary>
	/// Ensures a DorranixVideoPlayer is on the same GameObject; that component is the one that
	/// calls ConnectVideoPlayer.
	/// </summary>
	[RequireComponent(typeof(DorranixVideoPlayer))]
	public class DorranixVideoPlayerAudioSettings : MonoBehaviour
	{
		[SerializeField]
		[Tooltip("Use default audio settings instead of custom configuration")]
		private bool _useDefaultAudioSettings = true;

		/// <summary>
		/// SetPriority clamps to the same 0 to 256 range, so values set from code follow the
		/// inspector limits.
		/// </summary>
		[SerializeField]
		[Range(0, 256)]
		[Tooltip("Priority (0 = highest, 256 = lowest)")]
		private int _priority = 128;

		[SerializeField]
		[Range(-3.0f, 3.0f)]
		[Tooltip("Pitch multiplier (0.5 = half speed, 2 = double speed)")]
		private float _pitch = 1.0f;

		[SerializeField]
		[Tooltip("Enables positional 3D audio support for spatial sound effects")]
		private bool _positionalAudio = false;

		[SerializeField]
		private bool _bypassEffects = false;

		[SerializeField]
		private bool _bypassReverbZones = false;

		[SerializeField]
		[Range(-1.0f, 1.0f)]
		[Tooltip("Stereo pan (-1 = full left, 1 = full right)")]
		private float _stereoPan = 0.0f;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		[Tooltip("Spatial blend (0 = 2D, 1 = 3D)")]
		private float _spatialBlend = 1.0f;

		[SerializeField, Range(0.0f, 1.1f)]
		private float _reverbZoneMix = 1.0f;

		[Header("3D Sound Settings")]
		[SerializeField, Range(0.0f, 5.0f)]
		private float _dopplerLevel = 1.0f;

		[SerializeField]
		[Range(0.0f, 360.0f)]
		[Tooltip("Spread angle for 3D sound")]
		private float _spread = 0.0f;

		[SerializeField]
		private AudioRolloffMode _volumeRolloff = AudioRolloffMode.Custom;

		[SerializeField]
		[Tooltip("Custom rolloff curve (only used when Volume Rolloff is set to Custom)")]
		private AnimationCurve _customRolloffCurve = AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);

		[SerializeField]
		[Tooltip("Minimum distance for 3D sound")]
		private float _minDistance = 1.0f;

		[SerializeField]
		[Tooltip("Maximum distance for 3D sound")]
		private float _maxDistance = 18.0f;

		/// <summary>
		/// Cached once in ConnectVideoPlayer and never refreshed. If the player had no source at
		/// that moment, every AudioSource setter stays a no-op.
		/// </summary>
		private AudioSource _audioSource;
		private IDorranixVideoPlayer _videoPlayer;

		public void ConnectVideoPlayer(IDorranixVideoPlayer videoPlayer)
		{
			_videoPlayer = videoPlayer;
			// Must be assigned before ApplySettings, because each setter checks this cached field.
			_audioSource = GetAudioSource();

			// Apply custom settings if not using default audio settings
			if (!_useDefaultAudioSettings)
			{
				ApplySettings();
			}
		}

		/// <summary>
		/// Asks the player on each call, unlike the cached field. It returns null before
		/// ConnectVideoPlayer has run.
		/// </summary>
		public AudioSource GetAudioSource()
		{
			return _videoPlayer?.GetAudioSource();
		}

		/// <summary>
		/// Pushes every serialized field to the live source. SetMinDistance clamps against the
		/// source's current max and SetMaxDistance against its current min, so min is set again
		/// after max. For example, with max 18 on the source, min 20 and max 30 end as 20 and 30.
		/// </summary>
		public void ApplySettings()
		{
			SetPositionalAudio(_positionalAudio);
			SetBypassEffects(_bypassEffects);
			SetBypassReverbZones(_bypassReverbZones);
			SetPriority(_priority);
			SetPitch(_pitch);
			SetStereoPan(_stereoPan);
			SetSpatialBlend(_spatialBlend);
			SetReverbZoneMix(_reverbZoneMix);
			SetDopplerLevel(_dopplerLevel);
			SetSpread(_spread);
			SetVolumeRolloff(_volumeRolloff);
			SetMinDistance(_minDistance);
			SetMaxDistance(_maxDistance);
			SetMinDistance(_minDistance);
			// The curve is applied only in Custom mode, after SetVolumeRolloff has already set
			// that mode on the source.
			if (_volumeRolloff == AudioRolloffMode.Custom)
			{
				SetCustomRolloffCurve(_customRolloffCurve);
			}
		}

		/// <summary>
		/// Overwrites the serialized fields with the live values, so a later ApplySettings applies
		/// them again. With no source, the fields receive the getter fallbacks. For example, min
		/// becomes 0 and max becomes 500, replacing the inspector values.
		/// </summary>
		public void GetSettings()
		{
			_positionalAudio = GetPositionalAudio();
			_bypassEffects = GetBypassEffects();
			_bypassReverbZones = GetBypassReverbZones();
			_priority = GetPriority();
			_pitch = GetPitch();
			_stereoPan = GetStereoPan();
			_spatialBlend = GetSpatialBlend();
			_reverbZoneMix = GetReverbZoneMix();
			_dopplerLevel = GetDopplerLevel();
			_spread = GetSpread();
			_volumeRolloff = GetVolumeRolloff();
			_minDistance = GetMinDistance();
			_maxDistance = GetMaxDistance();
			// The curve is read back whatever the rolloff mode is.
			_customRolloffCurve = GetCustomRolloffCurve();
		}

		public void SetBypassEffects(bool bypassEffects)
		{
			if (_audioSource == null) return;
			_audioSource.bypassEffects = bypassEffects;
		}

		public bool GetBypassEffects()
		{
			if (_audioSource == null) return false;
			return _audioSource.bypassEffects;
		}

		public void SetBypassReverbZones(bool bypassReverbZones)
		{
			if (_audioSource == null) return;
			_audioSource.bypassReverbZones = bypassReverbZones;
		}

		public bool GetBypassReverbZones()
		{
			if (_audioSource == null) return false;
			return _audioSource.bypassReverbZones;
		}

		public void SetPriority(int priority)
		{
			if (_audioSource == null) return;
			_audioSource.priority = Mathf.Clamp(priority, 0, 256);
		}

		public int GetPriority()
		{
			// This fallback matches the field default of 128.
			if (_audioSource == null) return 128;
			return _audioSource.priority;
		}

		public void SetPitch(float pitch)
		{
			if (_audioSource == null) return;
			_audioSource.pitch = Mathf.Clamp(pitch, -3.0f, 3.0f);
		}

		public float GetPitch()
		{
			if (_audioSource == null) return 1.0f;
			return _audioSource.pitch;
		}

		public void SetStereoPan(float stereoPan)
		{
			if (_audioSource == null) return;
			_audioSource.panStereo = Mathf.Clamp(stereoPan, -1.0f, 1.0f);
		}

		public float GetStereoPan()
		{
			if (_audioSource == null) return 0f;
			return _audioSource.panStereo;
		}

		public void SetSpatialBlend(float spatialBlend)
		{
			if (_audioSource == null) return;
			_audioSource.spatialBlend = Mathf.Clamp(spatialBlend, 0.0f, 1.0f);
		}

		public float GetSpatialBlend()
		{
			if (_audioSource == null) return 0f;
			return _audioSource.spatialBlend;
		}

		public void SetReverbZoneMix(float reverbZoneMix)
		{
			if (_audioSource == null) return;
			_audioSource.reverbZoneMix = Mathf.Clamp(reverbZoneMix, 0.0f, 1.1f);
		}

		public float GetReverbZoneMix()
		{
			if (_audioSource == null) return 1.0f;
			return _audioSource.reverbZoneMix;
		}

		public void SetDopplerLevel(float dopplerLevel)
		{
			if (_audioSource == null) return;
			_audioSource.dopplerLevel = Mathf.Clamp(dopplerLevel, 0.0f, 5.0f);
		}

		public float GetDopplerLevel()
		{
			if (_audioSource == null) return 1.0f;
			return _audioSource.dopplerLevel;
		}

		public void SetSpread(float spread)
		{
			if (_audioSource == null) return;
			_audioSource.spread = Mathf.Clamp(spread, 0.0f, 360.0f);
		}

		public float GetSpread()
		{
			if (_audioSource == null) return 0f;
			return _audioSource.spread;
		}

		public void SetVolumeRolloff(AudioRolloffMode rolloffMode)
		{
			if (_audioSource == null) return;
			_audioSource.rolloffMode = rolloffMode;
		}

		public AudioRolloffMode GetVolumeRolloff()
		{
			// Falls back to Logarithmic, while the field defaults to Custom. A GetSettings call
			// without a source therefore changes the mode.
			if (_audioSource == null) return AudioRolloffMode.Logarithmic;
			return _audioSource.rolloffMode;
		}

		public void SetCustomRolloffCurve(AnimationCurve animationCurve)
		{
			if (_audioSource == null) return;
			_audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, animationCurve);
		}

		public AnimationCurve GetCustomRolloffCurve()
		{
			if (_audioSource == null) return AnimationCurve.EaseInOut(0.0f, 1.0f, 1.0f, 0.0f);
			return _audioSource.GetCustomCurve(AudioSourceCurveType.CustomRolloff);
		}

		public void SetMinDistance(float minDistance)
		{
			if (_audioSource == null) return;
			// The upper bound is the source's current max minus 0.01. For example, with max 18, a
			// request for min 20 becomes 17.99.
			_audioSource.minDistance = Mathf.Clamp(minDistance, 0.0f, GetMaxDistance() - 0.01f);
		}

		public float GetMinDistance()
		{
			if (_audioSource == null) return 0f;
			return _audioSource.minDistance;
		}

		public void SetMaxDistance(float maxDistance)
		{
			if (_audioSource == null) return;
			// The lower bound is the current min plus 0.01, and there is no ceiling. For example,
			// with min 1, a request for 0.5 becomes 1.01.
			_audioSource.maxDistance = Mathf.Clamp(maxDistance, GetMinDistance() + 0.01f, maxDistance);
		}

		public float GetMaxDistance()
		{
			// Falls back to 500, not the field default of 18.
			if (_audioSource == null) return 500.0f;
			return _audioSource.maxDistance;
		}

		public void SetPositionalAudio(bool positionalAudio)
		{
			// Goes to the player, so it can take effect even when the cached AudioSource is null.
			_videoPlayer?.SetPositionalAudio(positionalAudio);
		}

		public bool GetPositionalAudio()
		{
			return _videoPlayer?.GetPositionalAudio() ?? false;
		}

		/// <summary>
		/// The spheres use the serialized fields, not the live source, so they can differ from the
		/// source after clamping or before GetSettings runs.
		/// </summary>
		private void OnDrawGizmosSelected()
		{
			var position = transform.position;

			// Min distance
			Gizmos.color = new Color(0.7f, 0.9f, 1.0f, 0.8f);
			Gizmos.DrawWireSphere(position, _minDistance);

			// Max distance
			Gizmos.color = new Color(0.7f, 0.9f, 1.0f, 0.5f);
			Gizmos.DrawWireSphere(position, _maxDistance);
		}
	}
}
