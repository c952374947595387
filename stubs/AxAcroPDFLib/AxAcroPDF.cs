// Stand-in for AxAcroPDFLib.AxAcroPDF, Adobe Reader's ActiveX control. It shows nothing: it keeps the file it is given
// and whether its toolbar is to be shown.
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control
    {
        public string src { get; set; }
        public bool ShowToolbar { get; private set; } = true;

        public void setShowToolbar(bool bOn)
        {
            ShowToolbar = bOn;
        }
    }
}
