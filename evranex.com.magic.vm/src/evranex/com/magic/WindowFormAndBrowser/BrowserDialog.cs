using System.Windows.Forms;
using Gecko;

namespace evranex.com.magic.WindowFormAndBrowser
{
    /// <summary>
    /// A window holding a browser, for web pages opened from a book or a page.
    /// </summary>
    public class BrowserDialog : BaseDialog
    {
        private readonly GeckoWebBrowser _objBrowser = new GeckoWebBrowser { Dock = DockStyle.Fill };

        public BrowserDialog()
        {
            Controls.Add(_objBrowser);
        }

        public override void Open(string strURL)
        {
            _objBrowser.Navigate(strURL);
        }
    }
}
