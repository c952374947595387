// Stand-in for AxWMPLib.AxWindowsMediaPlayer, the Windows Media Player ActiveX control. It plays nothing: it keeps the
// address it is given and the state its play, stop and close calls leave it in.
using System.Windows.Forms;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control
    {
        public AxWindowsMediaPlayer()
        {
            Ctlcontrols = new WMPControls(this);
        }

        public string URL { get; set; }
        public bool Playing { get; internal set; }
        public WMPControls Ctlcontrols { get; private set; }

        public void close()
        {
            Playing = false;
            URL = null;
        }
    }

    public class WMPControls
    {
        private readonly AxWindowsMediaPlayer _objPlayer;

        public WMPControls(AxWindowsMediaPlayer objPlayer)
        {
            _objPlayer = objPlayer;
        }

        public void play()
        {
            _objPlayer.Playing = !string.IsNullOrEmpty(_objPlayer.URL);
        }

        public void stop()
        {
            _objPlayer.Playing = false;
        }
    }
}
