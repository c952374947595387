using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using AxWMPLib;
using evranex.com.magic.events;
using evranex.com.magic.vm.externalComponents;
using evranex.com.magic.config;
using evranex.com.magic.enums;

namespace evranex.com.magic.view.externalComponents
{
    public partial class VideoControl : UserControl
    {
        /// <summary>
        /// Created on the first VIDEO_CONTROL show and disposed and nulled on MAIN_VIEW, with its
        /// host taken out of WFHContainer, so the next show builds a new player and host.
        /// </summary>
        private AxWindowsMediaPlayer _objPlayer;

        public VideoControl()
        {
            InitializeComponent();

            ComponentViewManager.ShowComponentEvent += OnShowComponentEvent;
        }

        private void OnShowComponentEvent(object sender, ShowComponentEventArgs e)
        {
            if (e.Type == Component.VIDEO_CONTROL)
            {
                ComponentVisibilityManager.Instance.UserInfoVisibility = true;

                if (_objPlayer == null)
                {
                    _objPlayer = new AxWindowsMediaPlayer();
                    _objPlayer.Dock = System.Windows.Forms.DockStyle.Fill;

                    var objWindowsFormsHost = new WindowsFormsHost();
                    objWindowsFormsHost.Child = _objPlayer;
                    WFHContainer.Children.Add(objWindowsFormsHost);
                }
                // The ActiveX control must exist before URL or Ctlcontrols are used.
                _objPlayer.CreateControl();
                _objPlayer.URL = "file:///" + VideoManager.Instance.Source;

                _objPlayer.Ctlcontrols.play();
            }
            else if (e.Type == Component.MAIN_VIEW && _objPlayer != null)
            {
                // Playback is stopped and the media closed before the control is disposed; its host
                // then leaves the container and is disposed too.
                _objPlayer.Ctlcontrols.stop();
                _objPlayer.close();
                _objPlayer.Dispose();
                _objPlayer = null;
                var objWindowsFormsHost = (WindowsFormsHost)WFHContainer.Children[0];
                WFHContainer.Children.Clear();
                objWindowsFormsHost.Dispose();
            }
        }
    }
}
