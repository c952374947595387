/*
 * Windows Forms control that fills itself with an ElementHost and gives it a new WPF LockScreen as
 * its child.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using evranex.com.magic.view.externalComponents;

namespace evranex.com.magic.view.externalComponents
{
    public partial class LockScreenControler : UserControl
    {
        private LockScreen _objLockScreen;

        public LockScreenControler()
        {
            InitializeComponent();
        }

        private void LockScreenControlerLoaded(object sender, EventArgs e)
        {
            // The LockScreen is created on the Load event, not in the constructor.
            _objLockScreen = new LockScreen();
            eh.Child = _objLockScreen;
        }
    }
}
