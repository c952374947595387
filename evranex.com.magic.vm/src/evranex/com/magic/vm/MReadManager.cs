using System;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The manager of the book reader (MRead). While the reader loads or syncs a book its screen is locked.
    /// </summary>
    public class MReadManager : BaseReaderManager
    {
        public static MReadManager Instance { get; } = new MReadManager();

        public event EventHandler DisplayBorderToLockSapphireScreen;
        public event EventHandler HideBorderToLockSapphireScreen;

        /// <summary>
        /// Locks the reader's screen until UnblockReaderUI.
        /// </summary>
        public void BlockReaderUI()
        {
            DisplayBorderToLockSapphireScreen?.Invoke(this, EventArgs.Empty);
        }

        public void UnblockReaderUI()
        {
            HideBorderToLockSapphireScreen?.Invoke(this, EventArgs.Empty);
        }
    }
}
