using System.Windows.Forms;
using AxAcroPDFLib;
using evranex.com.magic.WindowFormAndBrowser;

namespace evranex.com.magic.vm.externalComponents
{
    /// <summary>
    /// A window holding Adobe Reader's viewer, for PDFs opened from a book or a page.
    /// </summary>
    public class PDFDialog : BaseDialog
    {
        private readonly AxAcroPDF _objViewer = new AxAcroPDF { Dock = DockStyle.Fill };

        public PDFDialog()
        {
            Controls.Add(_objViewer);
        }

        public override void Open(string strURL)
        {
            _objViewer.src = strURL;
        }
    }
}
