/*
 * Bridges a Windows Forms reading browser into a WPF view and relays traffic between it and the
 * MReadManager singleton. MReadBrowserControl listens to the manager for launch, forced-save,
 * process-check and lock requests, passes them to the browser, and sends the browser's results and
 * property changes back through manager calls. The browser exists only after Loaded, so handlers
 * reached earlier check for null. Lock and unlock add and remove a second hosted panel in the same
 * WFHContainer. RecorderControl works the other way, placing a WPF RecordAudio element inside a
 * Windows Forms control.
 */
using evranex.com.magic.enums;
using evranex.com.magic.events;
using evranex.com.magic.vm;
using evranex.com.magic.vm.externalComponents;
using evranex.com.utils;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using evranex.com.magic.WindowFormAndBrowser;
using System.Windows;

using SysForm = System.Windows.Forms;
using WPFApp = System.Windows.Application;
using System.Windows.Threading;

namespace evranex.com.magic.view.externalComponents
{
    /// <summary>
    /// Interaction logic for MReadBrowserControl.xaml
    /// </summary>
    public partial class MReadBrowserControl : UserControl
    {
        /// <summary>
        /// Set by the lock handler and cleared by the unlock handler; null means no lock panel is
        /// shown.
        /// </summary>
        private WindowsFormsHost _objWindowsFormsHost;
        private LockScreenControler _objLockScreenControler;
        /// <summary>
        /// Stays null until Loaded runs, and is never created in design mode.
        /// </summary>
        private MReadBrowser _objBrowser;
        /// <summary>
        /// Subscribes to the manager at construction, before Loaded has built the browser; the
        /// launch and save handlers do nothing while _objBrowser is null, and the process check
        /// then answers with no processes.
        /// </summary>
        public MReadBrowserControl()
        {
            InitializeComponent();

            // Register us to MReadManager.            
            MReadManager.Instance.SaveDataEvent += SaveDataForcefully;
            MReadManager.Instance.LaunchBookEvent += OnLaunchBookEvent;
            MReadManager.Instance.CheckForProblematicProcessesEvent += OnCheckForProblematicProcessesEvent;
        }

        /// <summary>
        /// Builds the hosted browser and wires its events to the manager. Lock and unlock are
        /// subscribed only here, so lock requests raised before load reach no handler.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (CommonUtil.DesignMode)
            {
                return;
            }

            WindowsFormsHost objWindowsFormsHost = new WindowsFormsHost();

            _objBrowser = new MReadBrowser();
            _objBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            objWindowsFormsHost.Child = _objBrowser;
            WFHContainer.Children.Add(objWindowsFormsHost);

            // Closing hides this control and switches the view to the product resources component,
            // with the syncing message set first.
            _objBrowser.OnClose += OnClose;

            _objBrowser.AllowDataSavingChanged += OnAllowDataSavingChanged;
            _objBrowser.CheckForProblematicProcessesPropertyChanged += OnCheckForProblematicProcessesPropertyChanged;

            MReadManager.Instance.DisplayBorderToLockSapphireScreen += LockSapphireScreen;
            MReadManager.Instance.HideBorderToLockSapphireScreen += UnlockSapphireScreen;
        }

        private void OnAllowDataSavingChanged(object sender, EventArgs e)
        {
            // Mirrors the browser's flag into the manager each time the browser reports a change.
            MReadManager.Instance.AllowDataSavingForcefully = _objBrowser.AllowDataSavingForcefully;
        }

        private void OnCheckForProblematicProcessesPropertyChanged(object sender, EventArgs e)
        {
            MReadManager.Instance.CheckForProblematicProcesses = _objBrowser.CheckForProblematicProcesses;
        }

        private void OnClose(object sender, EventArgs e)
        {
            ProductsViewModel.Instance.LockScreenMsg = Properties.Resources.PRODUCT_RESOURCES_SYNCING_MSG;
            Visibility = Visibility.Collapsed;
            ComponentViewManager.ShowComponent(Component.PRODUCT_RESOURCES);
        }

        /// <summary>
        /// The message is set before the control becomes visible and the book opens; a request that
        /// arrives before the browser exists is dropped.
        /// </summary>
        private void OnLaunchBookEvent(object sender, LaunchBookEventArgs e)
        {
            if (_objBrowser != null)
            {
                ProductsViewModel.Instance.LockScreenMsg = Properties.Resources.CONTENT_LOADING_MSG;
                Visibility = Visibility.Visible;
                _objBrowser.Open(e.ID, e.Title, e.Type, e.Key, e.ReadSessionData, e.strReaderThemeID);
            }
        }

        private void SaveDataForcefully(object sender, EventArgs e)
        {
            if (_objBrowser != null)
            {
                // The save result arrives later through OnDataSavedForcefully, which hands it to
                // the manager.
                _objBrowser.OnDataSavedForcefully += OnDataSavedForcefully;
                _objBrowser.ForcefullySaveData();
            }
        }

        private void OnDataSavedForcefully(object sender, DataSavedForceFullyEventArgs e)
        {
            MReadManager.Instance.SendDataForcefullySavedEvent(e);
        }

        private void OnCheckForProblematicProcessesEvent(object sender, EventArgs ea)
        {
            ProblematicProcessesEventArgs e = new ProblematicProcessesEventArgs();
            // Before the browser exists, the manager still gets a reply, carrying an empty list.
            e.ProblematicProcessNames = _objBrowser != null ? _objBrowser.FindProblematicProcesses() : new List<string>();

            MReadManager.Instance.SendGetProblematicProcessesList(e);
        }
        private void LockSapphireScreen(object sender, EventArgs e)
        {
            // Invoke runs the delegate on the UI thread and blocks the caller until it finishes,
            // so the event may be raised from any thread. Each lock builds a new host and adds it
            // after the browser's host in WFHContainer.
            WPFApp.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate
                    {
                        _objWindowsFormsHost = new WindowsFormsHost();

                        _objLockScreenControler = new LockScreenControler();
                        _objLockScreenControler.Dock = SysForm.DockStyle.Fill;
                        _objWindowsFormsHost.Child = _objLockScreenControler;
                        WFHContainer.Children.Add(_objWindowsFormsHost);
                    }
                 ));            
        }
        private void UnlockSapphireScreen(object sender, EventArgs e)
        {
            WPFApp.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate
                    {
                        // The null check makes an unlock with no lock shown do nothing; clearing
                        // the field lets the next lock build a fresh panel.
                        if (_objWindowsFormsHost != null)
                        {
                            _objLockScreenControler.Dispose();
                            _objWindowsFormsHost.Child = null;
                            WFHContainer.Children.Remove(_objWindowsFormsHost);
                            _objWindowsFormsHost = null;
                            // Restores the syncing message once the lock panel is gone.
                            ProductsViewModel.Instance.LockScreenMsg = Properties.Resources.PRODUCT_RESOURCES_SYNCING_MSG;
                        }
                    }
                 ));            
        }
    }

    /// <summary>
    /// Windows Forms control that hosts the WPF RecordAudio element through an ElementHost filling
    /// the whole control.
    /// </summary>
    public class RecorderControl : System.Windows.Forms.UserControl
    {
        private RecordAudio _objRecorder;
        private System.ComponentModel.IContainer components = null;
        private ElementHost eh;

        public RecorderControl()
        {
            InitializeComponent();
        }

        private void OnUCLoad(object sender, EventArgs e)
        {           
            // The recorder is created only on Load, so StopCurrentProcess needs Load to have run
            // first.
            _objRecorder = new RecordAudio();
            eh.Child = _objRecorder;
        }

        public void StopCurrentProcess()
        {
            _objRecorder.StopCurrentProcess();
        }       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the host is set up. Load is wired to OnUCLoad, which fills the
        /// host, since the host starts empty here.
        /// </summary>
        private void InitializeComponent()
        {
            this.eh = new ElementHost();
            this.SuspendLayout();
            // 
            // eh
            // 
            this.eh.BackColor = System.Drawing.Color.Transparent;
            this.eh.Dock = SysForm.DockStyle.Fill;
            this.eh.Location = new System.Drawing.Point(0, 0);
            this.eh.Margin = new SysForm.Padding(0);
            this.eh.Name = "eh";
            this.eh.Size = new System.Drawing.Size(865, 381);
            this.eh.TabIndex = 0;
            this.eh.Text = "elementHost1";
            this.eh.Child = null;
            // 
            // RecorderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = SysForm.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Maroon;
            this.Controls.Add(this.eh);
            this.Name = "RecorderControl";
            this.Size = new System.Drawing.Size(865, 381);
            this.Load += new System.EventHandler(this.OnUCLoad);
            this.ResumeLayout(false);
        }
    }
}
