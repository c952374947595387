namespace evranex.com.magic.vm.externalComponents
{
    /// <summary>
    /// The video player of the main window: which file it plays.
    /// </summary>
    public class VideoManager
    {
        public static VideoManager Instance { get; } = new VideoManager();

        /// <summary>
        /// The path of the video file played.
        /// </summary>
        public string Source { get; }
    }
}
