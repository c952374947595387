/*
 * ScrollViewer whose EnableScrolling flag, when false, marks mouse-wheel and key events handled at
 * the preview stage so they do not scroll it. On Unloaded it turns scrolling off and detaches all
 * three handlers. After that the flag has no further effect, even if the control is loaded again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace evranex.com.magic.view
{
    public class ExtendedScrollViewer : ScrollViewer
    {
        #region Member Variables

		#endregion

		#region Properties

        public bool EnableScrolling
        {
            get;
            set;
        }

		#endregion

		#region Constructors

        public ExtendedScrollViewer()
        {
            EnableScrolling = true;
            PreviewMouseWheel += ExtendedScrollViewer_PreviewMouseWheel;
            Unloaded += ExtendedScrollViewer_Unloaded;
            PreviewKeyDown += ExtendedScrollViewer_PreviewKeyDown;
        }
		#endregion

		#region Event Handlers

        void ExtendedScrollViewer_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the preview handled blocks every key, not only scrolling keys, from reaching
            // the viewer and its content.
            e.Handled = !EnableScrolling;
        }

        void ExtendedScrollViewer_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            e.Handled = !EnableScrolling;
        }

        void ExtendedScrollViewer_Unloaded(object sender, EventArgs e)
        {
            EnableScrolling = false;
            Unloaded -= ExtendedScrollViewer_Unloaded;
            PreviewKeyDown -= ExtendedScrollViewer_PreviewKeyDown;
            PreviewMouseWheel -= ExtendedScrollViewer_PreviewMouseWheel;
        }

        #endregion
    }
}
