using evranex.com.magic.enums;
using evranex.com.magic.events;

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
        public string Source { get; private set; }

        /// <summary>
        /// Plays the video at strPath in the main window's player.
        /// </summary>
        public void Play(string strPath)
        {
            Source = strPath;
            ComponentViewManager.ShowComponent(Component.VIDEO_CONTROL);
        }

        /// <summary>
        /// Stops the video and goes back to the main view, which closes the player.
        /// </summary>
        public void Close()
        {
            Source = null;
            ComponentViewManager.ShowComponent(Component.MAIN_VIEW);
        }
    }
}
