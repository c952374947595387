// Stand-in for AxWMPLib.AxWindowsMediaPlayer, the Windows Media Player ActiveX control. It plays nothing: it keeps the
// address it is given until it is closed.
using System.Windows.Forms;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control
    {
        public string URL { get; set; }
        public WMPControls Ctlcontrols { get; } = new WMPControls();

        public void close()
        {
            URL = null;
        }
    }

    public class WMPControls
    {
        public void play()
        {
        }

        public void stop()
        {
        }
    }
}
