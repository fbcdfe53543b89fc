namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Mode of capture supported.
    /// </summary>
    public enum VideoCaptureMode
    {
        // Wrapper-only value: unknown
        Unknown = -1,

        // Video is saved to a file.
        File = 0,

        // Video is sent to the YouTube Live API.
        Stream = 1
    }

    /// <summary>
    /// Quality level of the video capture.
    /// </summary>
    public enum VideoQualityLevel
    {
        // Wrapper-only value: unknown
        Unknown = -1,

        /// <summary>
        /// Ordered lowest to highest quality, SD 0 to FullHD 3; Unknown is -1 and wrapper-only, so
        /// rule it out before comparing quality levels.
        /// </summary>
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }

    /// <summary>
    /// State of the video capture overlay.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        // Wrapper-only value: unknown
        Unknown = -1,

        // The overlay is showing
        Shown = 1,

        // The overlay user has begun video capture
        Started = 2,

        // The user has stopped capturing video
        Stopped = 3,

        // The user has dismissed the UI.
        Dismissed = 4
    }
}
