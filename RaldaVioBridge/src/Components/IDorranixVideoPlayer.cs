/*
 * Contract for a video player component. Initialize supplies the source link, autoplay, loop,
 * volume, native-controls flag and optional extra render targets and audio sources. Callers then
 * drive playback, seeking, volume, muting, looping and positional audio, and query buffering,
 * playing, paused, finished and timing state. It also exposes host control through TakeControl,
 * ReleaseControl, IsHost and CanTakeControl, along with progress and live status, and raises
 * OnEventReceived.
 */
using System;
using UnityEngine;

namespace RaldaVio.Bridge.Components
{
    public interface IDorranixVideoPlayer : IDorranixRuntimeComponent
    {
        /// <summary>
        /// Each extra-target array follows the flag that enables it; the elements are
        /// DorranixRenderTarget and DorranixAudioSource values.
        /// </summary>
        void Initialize(string link, bool autoPlay, bool loop, float volume, bool useNativeControls, bool enableAdditionalRenderTargets, DorranixRenderTarget[] additionalRenderTargets, bool enableAdditionalAudioSources, DorranixAudioSource[] additionalAudioSources);
        void SetLinkAndPrepare(string link);
        void SetAutoPlay(bool isAutoPlay);
        bool IsBuffering();
        string MediaPath();
        void SetVolume(float value);
        void MuteAudio(bool mute);
        bool IsMuted();
        float GetVolume();
        void SetLooping(bool looping);
        bool IsLooping();
        bool CanPlay();
        void WaitUntilPrepareAndPlay();
        void Reload();
        void Sync();
        void Play();
        bool IsPlaying();
        void Pause();
        bool IsPaused();
        void Stop();
        bool IsFinished();
        bool IsSeeking();
        void Seek(double time);
        void Rewind();
        double GetCurrentTime();
        double GetDuration();
        void CloseMedia();
        Texture GetTexture();
        AudioSource GetAudioSource();
        void Clear();
        void SetPositionalAudio(bool positionalAudio);
        bool GetPositionalAudio();
        /// <summary>
        /// Raised with a DorranixVideoEvent for player events.
        /// </summary>
        event Action<DorranixVideoEvent> OnEventReceived;
        void SetProgress(float progress);
        void ReleaseControl();
        void TakeControl();
        bool IsHost();
        bool IsLive();
        string GetHostName();
        bool CanTakeControl();
        bool IsProgressChanging();
    }
}
