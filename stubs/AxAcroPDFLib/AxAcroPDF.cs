// Stand-in for AxAcroPDFLib.AxAcroPDF, Adobe Reader's ActiveX control. It shows nothing: it keeps the file it is given.
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control
    {
        public string src { get; set; }

        public void setShowToolbar(bool bOn)
        {
        }
    }
}
