using System.Collections.Generic;
using System.Linq;
using ClientStandIn;
using RaldaVio.Bridge.Components;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Bridge
{
    public class VideoPlayerTests : BridgeTest
    {
        /// <summary>
        /// Creates each UI element on its own GameObject, named so the Buttons helper can list the
        /// active ones by name.
        /// </summary>
        private static T Ui<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

        [Fact]
        public void VideoPlayer_ForwardsCallsAndEvents_ToHandlerControlsAndAudioSettings()
        {
            Host.Players.AddPlayer("Ann", true, Vector3.zero);
            var video = Add<DorranixVideoPlayer>(("_link", "intro.mp4"), ("_volume", 0.8f), ("_loop", true));
            var screen = video.gameObject;
            // With default audio settings off, pitch 5 is later read back as 3, and min distance
            // 30 pushes max distance to 30.01.
            var audio = Load(screen.AddComponent<DorranixVideoPlayerAudioSettings>(), ("_useDefaultAudioSettings", false), ("_pitch", 5f), ("_minDistance", 30f));
            video.ConnectAudioSettings(audio);
            var received = new List<DorranixVideoEvent>();
            video.OnEventReceived.AddListener(received.Add);
            var handler = screen.AddComponent<DorranixVideoEventsHandler>();
            // A persistent listener makes the handler receive events through OnEventReceived
            // itself, so handler events fire in step with the received list.
            UnityEventTools.AddPersistentListener(video.OnEventReceived, handler.ReceiveEvents);
            var handled = new List<string>();
            handler.ReadyToPlay.AddListener(() => handled.Add("ready"));
            handler.Started.AddListener(() => handled.Add("started"));
            handler.Paused.AddListener(() => handled.Add("paused"));
            handler.FinishedSeeking.AddListener(() => handled.Add("sought"));
            var progress = Ui<Slider>("Progress");
            progress.handleRect = new GameObject("Handle", typeof(RectTransform)).GetComponent<RectTransform>();
            var (play, pause, mute, unmute, take, release) = (Ui<Button>("Play"), Ui<Button>("Pause"), Ui<Button>("Mute"), Ui<Button>("Unmute"), Ui<Button>("Take"), Ui<Button>("Release"));
            var (time, host) = (Ui<TextMeshProUGUI>("Time"), Ui<TextMeshProUGUI>("Host"));
            var controls = Add<DorranixVideoPlayerControls>(("_videoPlayer", video), ("_progress", progress), ("_play", play), ("_pause", pause), ("_mute", mute),
                ("_unmute", unmute), ("_takeControl", take), ("_releaseControl", release), ("_progressValue", time), ("_hostName", host));
            // Joins the names of the active buttons in a fixed order, giving the control state as
            // one string.
            string Buttons() => string.Join(" ", new[] { play, pause, mute, unmute, take, release }.Where(b => b.gameObject.activeSelf).Select(b => b.name));

            // The controls are awakened before the screen's Start sends Initialized and
            // ReadyToPlay.
            controls.gameObject.SendMessage("Awake");
            screen.SendMessage("Start");
            var counterpart = Created<ClientVideoPlayer>();
            counterpart.Duration = 120d;
            var source = counterpart.GetAudioSource();
            Assert.Equal(new[] { DorranixVideoEvent.Initialized, DorranixVideoEvent.ReadyToPlay }, received);
            Assert.Equal(("intro.mp4", 0.8f, true, true), (video.MediaPath(), video.GetVolume(), video.IsLooping(), video.CanPlay()));
            Assert.Equal((3f, 30f, 30.01f), (source.pitch, source.minDistance, source.maxDistance));
            // Before anyone takes control, only Mute and Take show.
            Assert.Equal("Mute Take", Buttons());

            controls.TakeControl();
            controls.Play();
            counterpart.Advance(30d);
            controls.gameObject.SendMessage("Update");
            // After 30 of 120 seconds the progress is 30 / 120 = 0.25 and the time reads 0:30 /
            // 2:00, with Ann as host.
            Assert.Equal((true, "Ann", "0:30 / 2:00", 0.25f), (video.IsHost(), host.text, time.text, progress.value));
            Assert.Equal("Pause Mute Release", Buttons());

            controls.Mute(true);
            controls.SetVolume(0.5f);
            // Progress 0.75 of a 120-second clip seeks to 90 seconds.
            controls.SetProgress(0.75f);
            controls.Pause();
            Assert.Equal((true, 0.5f, 90d, true, false), (video.IsMuted(), source.volume, video.GetCurrentTime(), video.IsPaused(), video.IsPlaying()));
            Assert.Equal("Play Unmute Release", Buttons());
            // Handler events arrive in call order: ready from Start, then play, seek and pause.
            Assert.Equal(new[] { "ready", "started", "sought", "paused" }, handled);

            // Pitch is held to -3..3, so -7 is read back as -3.
            audio.SetPitch(-7f);
            audio.GetSettings();
            Assert.Equal(-3f, audio.GetPitch());
            controls.ReleaseControl();
            // Releasing control hides play and pause and brings Take back, while the mute state
            // carries over as Unmute.
            Assert.Equal("Unmute Take", Buttons());
            Object.Destroy(screen);
            // Destroying the screen GameObject clears the counterpart.
            Assert.True(counterpart.IsCleared);
        }

        [Fact]
        public void VideoPlayer_WithoutHost_DoesNothingAndAnswersFallbacks()
        {
            PlatformClient.Detach();
            var video = Add<DorranixVideoPlayer>(("_link", "intro.mp4"));
            var audio = video.gameObject.AddComponent<DorranixVideoPlayerAudioSettings>();
            video.ConnectAudioSettings(audio);

            video.gameObject.SendMessage("Start");
            video.Play();
            audio.GetSettings();
            Object.Destroy(video.gameObject);

            // With no host, a configured link still reports an empty media path, and the player
            // reads as paused and finished but not playing.
            Assert.Equal((false, true, true, string.Empty, 0d, null), (video.IsPlaying(), video.IsPaused(), video.IsFinished(), video.MediaPath(), video.GetDuration(), video.GetTexture()));
            Assert.Equal((0f, 500f, 128), (audio.GetMinDistance(), audio.GetMaxDistance(), audio.GetPriority()));
            // Unlike a missing environment, a missing host logs nothing here.
            Assert.Empty(Logs);
        }
    }
}
