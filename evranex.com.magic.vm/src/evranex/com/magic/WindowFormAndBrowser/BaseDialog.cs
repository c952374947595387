using System.Windows.Forms;

namespace evranex.com.magic.WindowFormAndBrowser
{
    /// <summary>
    /// A window of its own that shows one page or file opened from the app.
    /// </summary>
    public abstract class BaseDialog : Form
    {
        /// <summary>
        /// Shows the page or file at strURL.
        /// </summary>
        public abstract void Open(string strURL);
    }
}
