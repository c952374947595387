/*
 * Shows a PDF in a hosted Acrobat ActiveX viewer when a show-component event asks for the PDF
 * viewer, and collapses the control for any other component. The viewer is created on the first
 * such event inside a WindowsFormsHost added to WFHContainer. Later events reuse it and load the
 * current PDFManager source each time.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AxAcroPDFLib;
using evranex.com.magic.events;
using evranex.com.magic.vm.externalComponents;

namespace evranex.com.magic.view.externalComponents {
	/// <summary>
	/// Interaction logic for PDFControl.xaml
	/// </summary>
	public partial class PDFControl : UserControl {


        #region Member Variables

        private AxAcroPDF _objViewer;

		#endregion

		#region Constructors

        public PDFControl() {

            InitializeComponent();

            ComponentViewManager.ShowComponentEvent += OnShowComponentEvent;
        }

		#endregion
		
        #region Event Handlers
        private void OnShowComponentEvent(object sender, ShowComponentEventArgs e) {

            // The viewer shows only for PDFViewer; other component types hide it and are otherwise ignored.
            Visibility = e.Type == enums.Component.PDFViewer ? Visibility.Visible : Visibility.Collapsed;
            if (e.Type != enums.Component.PDFViewer)
                return;

            // Only one host and viewer are ever created, so repeated show events reuse them
            // instead of stacking new hosts in WFHContainer.
            if (_objViewer == null)
            {
                var winFormsHost = new WindowsFormsHost();
                _objViewer = new AxAcroPDF();
                _objViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                winFormsHost.Child = _objViewer;
                WFHContainer.Children.Add(winFormsHost);
            }

            // The source is reassigned on every show so the current PDFManager document loads, and
            // the toolbar is hidden again each time.
            _objViewer.src = PDFManager.Instance.Source;
            _objViewer.setShowToolbar(false);
        }

        #endregion
    }
}
