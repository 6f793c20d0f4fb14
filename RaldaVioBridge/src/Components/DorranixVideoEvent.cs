/*
 * Lists the events a player reports. With no explicit values, Initialized is 0 and HostChanged is
 * 23, so a member inserted in the middle changes the numbers of every member after it.
 */
namespace RaldaVio.Bridge.Components
{
    /// <summary>
    /// Events a video player raises through OnEventReceived.
    /// </summary>
    public enum DorranixVideoEvent
    {
        Initialized,
        ReadyToPlay,
        Started,
        FirstFrameReady,
        FinishedPlaying,
        Closing,
        Error,
        SubtitleChange,
        Stalled,
        Unstalled,
        ResolutionChanged,
        StartedSeeking,
        FinishedSeeking,
        StartedBuffering,
        FinishedBuffering,
        PropertiesChanged,
        PlaylistItemChanged,
        PlaylistFinished,
        TextTracksChanged,
        Paused,
        Unpaused,
        Muted,
        Unmuted,
        HostChanged
    }
}
