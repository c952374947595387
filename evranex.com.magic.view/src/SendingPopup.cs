/*
 * Small WinForms box whose label, on first Load, takes a resource message in place of the designer
 * text; the handler then unsubscribes itself.
 */
using System;
using System.Windows.Forms;

namespace evranex.com.magic.view
{
    public partial class SendingPopup : UserControl
    {
        public SendingPopup()
        {
            InitializeComponent();
        }

        private void OnControlLoad(object sender, EventArgs e)
        {
            Load -= OnControlLoad;

            this.lblMessage.Text = evranex.Properties.Resources.ASSIGNMENT_SYNCING_POPUP_MESSAGE;
        }
    }
}
