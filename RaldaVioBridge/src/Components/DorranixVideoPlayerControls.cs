/*
 * Splits the panel into a host view and a viewer view. The host gets the link section, play/pause,
 * a reload button and a seekable progress bar on non-live media. Other users see the host's name
 * and a take-control button, plus sync and reload on recorded media or an extended reload on live
 * media. _isLive is cached by UpdateLive and read by the other update methods, so it is refreshed
 * first whenever several of them run together.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Keeps the buttons, sliders and labels in step with one DorranixVideoPlayer. Player events
    /// refresh the buttons, and the progress bar is polled every frame. The public methods are UI
    /// callbacks, and each does nothing when no player is assigned.
    /// </summary>
    public class DorranixVideoPlayerControls : MonoBehaviour
    {
        [Header("Video Player")]
        [SerializeField] private DorranixVideoPlayer _videoPlayer;
        
        [Header("Controls")]
        [SerializeField] private TMP_InputField _link;
        [SerializeField] private Slider _volume;
        [SerializeField] private TMP_Text _volumeValue;
        [SerializeField] private Slider _progress;
        [SerializeField] private TMP_Text _progressValue;
        [SerializeField] private TMP_Text _hostName;
        [SerializeField] private Button _play;
        [SerializeField] private Button _pause;
        [SerializeField] private Button _mute;
        [SerializeField] private Button _unmute;
        [SerializeField] private Button _takeControl;
        [SerializeField] private Image _takeControlIcon;
        [SerializeField] private Button _releaseControl;
        [SerializeField] private Image _releaseControlIcon;
        [SerializeField] private Button _reload;
        [SerializeField] private Button _reloadExtend;
        [SerializeField] private Button _sync;
        
        [Header("Buttons States")]
        [SerializeField] private Color _canTakeColor = new Color32(0, 163, 10, 255);
        [SerializeField] private Color _inactiveColor = new Color32(128, 128, 128, 255);
        [SerializeField] private Color _canReleaseColor = new Color32(0, 204, 255, 255);
        
        [Header("Sections")]
        [SerializeField] private GameObject _linkObject;
        [SerializeField] private GameObject _hostObject;
        
        /// <summary>
        /// Minutes are not padded and seconds always use two digits, for example "3:07" or
        /// "1:02:05".
        /// </summary>
        private string TIME_FORMAT_SHORT = "{0:D1}:{1:D2}";
        private string TIME_FORMAT_LONG = "{0:D1}:{1:D2}:{2:D2}";
        private string FULL_FORMAT = "{0} / {1}";
        private string VOLUME_FORMAT = "{0} %";
        
        private bool _isLive;
        
        /// <summary>
        /// The listener is added only here, so a player assigned after Awake is never listened to,
        /// and OnDestroy removes it again.
        /// </summary>
        private void Awake()
        {
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.OnEventReceived.AddListener(OnVideoPlayerEventReceived);
        }

        /// <summary>
        /// Each event refreshes only the parts it affects. HostChanged also refreshes play/pause
        /// because those buttons are shown only to the host.
        /// </summary>
        private void OnVideoPlayerEventReceived(DorranixVideoEvent videoEvent)
        {
            switch (videoEvent)
            {
                case DorranixVideoEvent.Initialized:
                    UpdateControls();
                    break;
                case DorranixVideoEvent.ReadyToPlay:
                    UpdateLive();
                    UpdatePlay();
                    break;
                case DorranixVideoEvent.Error:
                case DorranixVideoEvent.Paused:
                case DorranixVideoEvent.Unpaused:
                    UpdatePlay();
                    break;
                case DorranixVideoEvent.Muted:
                case DorranixVideoEvent.Unmuted:
                    UpdateMute();
                    break;
                case DorranixVideoEvent.HostChanged:
                    UpdateHost();
                    UpdatePlay();
                    break;
            }
        }

        private void OnDestroy()
        {
            UnsubscribeEvents();
        }

        private void UnsubscribeEvents()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.OnEventReceived.RemoveListener(OnVideoPlayerEventReceived);
        }

        /// <summary>
        /// UpdateLive runs first so that UpdateProgress and UpdateHost read a current _isLive.
        /// </summary>
        private void UpdateControls()
        {
            UpdateLive();
            UpdatePlay();
            UpdateProgress();
            UpdateHost();
            UpdateMute();
        }

        private void UpdateLive()
        {
            if (_videoPlayer == null)
            {
                return;
            }

            _isLive = _videoPlayer.IsLive();
            SwitchSyncAndReload(_videoPlayer.IsHost());
            AllowProgressChange(_videoPlayer.IsHost() && !_isLive);
        }
        
        /// <summary>
        /// Host: reload only. Viewer on live media: extended reload only. Viewer on recorded media:
        /// sync and reload.
        /// </summary>
        private void SwitchSyncAndReload(bool isHost)
        {
            if (_reloadExtend != null)
            {
                _reloadExtend.gameObject.SetActive(!isHost && _isLive);
            }

            if (_sync != null)
            {
                _sync.gameObject.SetActive(!isHost && !_isLive);
            }

            if (_reload != null)
            {
                _reload.gameObject.SetActive(isHost || !_isLive);
            }
        }

        /// <summary>
        /// When seeking is locked, the handle is hidden and 100 is set without notifying listeners.
        /// Unity clamps that value to the slider's maximum, so a locked bar shows full.
        /// </summary>
        private void AllowProgressChange(bool isAllowed)
        {
            if (_progress != null)
            {
                _progress.interactable = isAllowed;
                _progress.handleRect.gameObject.SetActive(isAllowed);
                if (!isAllowed)
                {
                    _progress.SetValueWithoutNotify(100);
                }
            }
        }

        private void UpdateProgress()
        {
            if (_videoPlayer == null)
            {
                return;
            }

            // Skipped while the player is not playing or reports its progress changing, so the
            // slider and label keep their last values.
            if (!_videoPlayer.IsPlaying() || _videoPlayer.IsProgressChanging())
            {
                return;
            }

            // Live media shows only the LIVE label and leaves the slider where AllowProgressChange
            // put it.
            if (_isLive)
            {
                if (_progressValue != null)
                {
                    _progressValue.text = "LIVE";
                }
                return;
            }
            
            var current = _videoPlayer.GetCurrentTime();
            var duration = _videoPlayer.GetDuration();
            
            if (_progress != null)
            {
                // The slider gets the played fraction; for example, 30 s of 120 s gives 0.25.
                _progress.SetValueWithoutNotify((float)(current / duration));
            }

            if (_progressValue != null)
            {
                _progressValue.text = FormatTime(current, duration);
            }
        }
        
        private string FormatTime(double current, double duration)
        {
            return string.Format(FULL_FORMAT, ConvertSeconds(current), ConvertSeconds(duration));
        }
        
        /// <summary>
        /// Three hours or more would be needed for a day; below that, 3725 s has Hours 1 and gives
        /// "1:02:05", while 187 s has Hours 0 and gives "3:07".
        /// </summary>
        private string ConvertSeconds(double seconds)
        {
            var timeSpan = TimeSpan.FromSeconds(seconds);
            
            if (timeSpan.Hours > 0)
            {
                return string.Format(TIME_FORMAT_LONG, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }

            return string.Format(TIME_FORMAT_SHORT, timeSpan.Minutes, timeSpan.Seconds);
        }

        /// <summary>
        /// The host sees the link section and other users see the host section. Sync/reload and
        /// seeking are re-evaluated because both depend on who is host.
        /// </summary>
        private void UpdateHost()
        {
            if (_videoPlayer == null)
            {
                return;
            }

            if (_hostName != null)
            {
                _hostName.text = _videoPlayer.GetHostName(); 
            }
            var isHost = _videoPlayer.IsHost();
            if (_linkObject != null)
            {
                _linkObject.SetActive(isHost);
            }
            if (_hostObject != null)
            {
                _hostObject.SetActive(!isHost);
            }
            
            SwitchSyncAndReload(isHost);
            
            // One flag drives both buttons: take is usable only when canTake is true, and release
            // only when it is false.
            var canTake = _videoPlayer.CanTakeControl();
            
            if (_takeControl != null)
            {
                _takeControl.gameObject.SetActive(!isHost);
                _takeControl.interactable = canTake;
                if (_takeControlIcon != null)
                {
                    _takeControlIcon.color = canTake ? _canTakeColor : _inactiveColor;
                }
            }

            if (_releaseControl != null)
            {
                _releaseControl.gameObject.SetActive(isHost);
                _releaseControl.interactable = !canTake;
                if (_releaseControlIcon != null)
                {
                    _releaseControlIcon.color = canTake ? _inactiveColor : _canReleaseColor;
                }
            }
            
            AllowProgressChange(isHost && !_isLive);
        }
        
        /// <summary>
        /// Only the host gets play or pause, whichever fits the current state; other users see
        /// neither.
        /// </summary>
        private void UpdatePlay()
        {
            if (_videoPlayer == null)
            {
                return;
            }

            var isHost = _videoPlayer.IsHost();
            var isPlaying = _videoPlayer.IsPlaying();

            if (_play != null)
            {
                _play.gameObject.SetActive(isHost && !isPlaying);
            }

            if (_pause != null)
            {
                _pause.gameObject.SetActive(isHost && isPlaying);
            }
        }

        /// <summary>
        /// Shows the button for the opposite action, so mute while unmuted and unmute while muted.
        /// </summary>
        private void UpdateMute()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            var isMuted = _videoPlayer.IsMuted();

            if (_mute != null)
            {
                _mute.gameObject.SetActive(!isMuted);
            }

            if (_unmute != null)
            {
                _unmute.gameObject.SetActive(isMuted);   
            }
        }

        /// <summary>
        /// Progress has no event of its own, so it is polled every frame.
        /// </summary>
        private void Update()
        {
            UpdateProgress();
        }

        public void Reload()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.Reload();
        }

        public void Sync()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.Sync();
        }

        public void Play()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.Play();
        }

        public void Pause()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.Pause();
        }

        public void SetVolume(float volume)
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.SetVolume(volume);
        }

        public void Mute(bool mute)
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.MuteAudio(mute);
        }

        public void TakeControl()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.TakeControl();
        }

        public void ReleaseControl()
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.ReleaseControl();
        }

        public void SetProgress(float progress)
        {
            if (_videoPlayer == null)
            {
                return;
            }
            
            _videoPlayer.SetProgress(progress);
        }

        public void SetLink()
        {
            if (_videoPlayer == null || _link == null)
            {
                return;
            }
            
            // The link is set and prepared first; WaitUntilPrepareAndPlay then starts playback.
            _videoPlayer.SetAndPrepareLink(_link.text);
            _videoPlayer.WaitUntilPrepareAndPlay();
        }

        public void PasteLink()
        {
            if (_link == null)
            {
                return;
            }
            
            // Only fills the field from the system clipboard; SetLink must still be called to load
            // it.
            _link.text = GUIUtility.systemCopyBuffer;
        }

        public void ClearLink()
        {
            if (_link == null)
            {
                return;
            }
            
            _link.text = string.Empty;
        }

        /// <summary>
        /// Updates only the slider and label; the player is not touched, and SetValueWithoutNotify
        /// keeps the slider's callbacks from firing. The percentage is truncated, so 0.456 shows
        /// "45 %".
        /// </summary>
        public void SetVolumeValue(float volume)
        {
            if (_volume != null)
            {
                _volume.SetValueWithoutNotify(volume);
            }

            if (_volumeValue != null)
            {
                _volumeValue.text = string.Format(VOLUME_FORMAT, (int)(volume * 100));
            }
        }
    } 
}
