/*
 * Audio recorder view that passes each button click to the RecordAudioVM held by MainViewModel. It
 * shows or hides its record, play and animation grids through bindings to that view model. The
 * cached view model and all bindings are set up in Loaded, so the click handlers and
 * StopCurrentProcess depend on Loaded having run. StopCurrentProcess ends whatever the view model
 * reports as its current process and then resets the recorder view.
 */
using System.Windows;
using System.Windows.Controls;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.utils;
using evranex.Properties;

namespace evranex.com.magic.view
{
    /// <summary>
    ///     Interaction logic for RecordAudio.xaml
    /// </summary>
    public partial class RecordAudio : UserControl
    {
        private RecordAudioVM _objRecordAudioVM;

        public RecordAudio()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext is the main view model, but each binding below names _objRecordAudioVM
            // as its source, so they read RecordAudioVM properties.
            DataContext = MainViewModel.Instance;
            _objRecordAudioVM = MainViewModel.Instance.RecordAudioVM;

            var objBoolToVisibilityConverter = new BoolToVisibilityConverter();
            objBoolToVisibilityConverter.Value_True = Visibility.Visible;
            objBoolToVisibilityConverter.Value_False = Visibility.Collapsed;
            // The inverse converter gets the same Visible and Collapsed pair as the plain one; the
            // two differ only in their converter type.
            var objInverseBoolToVisibilityConverter = new InverseBoolToVisibilityConverter();
            objInverseBoolToVisibilityConverter.Value_True = Visibility.Visible;
            objInverseBoolToVisibilityConverter.Value_False = Visibility.Collapsed;

            var bindingRecordAudioGridVisibility = CommonUtil.GetBinding("RecordAudioGridVisibility", objBoolToVisibilityConverter, _objRecordAudioVM,
                PropertyType.Visibility);
            RecordGrid.SetBinding(VisibilityProperty, bindingRecordAudioGridVisibility);

            var bindingPlayAudioGridVisibility = CommonUtil.GetBinding("PlayAudioGridVisibility", objBoolToVisibilityConverter, _objRecordAudioVM,
                PropertyType.Visibility);
            PlayGrid.SetBinding(VisibilityProperty, bindingPlayAudioGridVisibility);

            var bindingPlayAudioVisibility = CommonUtil.GetBinding("PlayAudioVisibility", objBoolToVisibilityConverter, _objRecordAudioVM,
                PropertyType.Visibility);
            Play.SetBinding(VisibilityProperty, bindingPlayAudioVisibility);
            // The Play caption comes from localized resources rather than from the XAML.
            Play.Content = evranex.Properties.Resources.RECORDER_PLAY;

            var bindingReplayAudioVisibility = CommonUtil.GetBinding("ReplayAudioVisibility", objBoolToVisibilityConverter, _objRecordAudioVM,
                PropertyType.Visibility);
            Replay.SetBinding(VisibilityProperty, bindingReplayAudioVisibility);

            // One binding object is shared by Attach and RecordAgain, so both are enabled or
            // disabled together by AttachAudioEnability.
            var bindingAttachEnability = CommonUtil.GetBinding("AttachAudioEnability", null, _objRecordAudioVM, PropertyType.IsEnabled);
            Attach.SetBinding(IsEnabledProperty, bindingAttachEnability);
            RecordAgain.SetBinding(IsEnabledProperty, bindingAttachEnability);

            var bindingShowAnimationPlayer = CommonUtil.GetBinding("ShowAnimation", objInverseBoolToVisibilityConverter, _objRecordAudioVM,
                PropertyType.Visibility);
            // GrdRecorderPlayer and GrdAnimation both follow ShowAnimation, one through each
            // converter.
            GrdRecorderPlayer.SetBinding(VisibilityProperty, bindingShowAnimationPlayer);

            var bindingShowAnimationBar = CommonUtil.GetBinding("ShowAnimation", objBoolToVisibilityConverter, _objRecordAudioVM, PropertyType.Visibility);
            GrdAnimation.SetBinding(VisibilityProperty, bindingShowAnimationBar);
        }

        private void Play_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnPlayAudio();
        }

        private void Pause_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnPauseAudio();
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnStopAudio();
        }

        private void Attach_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnAttachAudio();
        }

        private void RecordAgain_Click(object sender, RoutedEventArgs e)
        {
            // Recording again goes through the same view model call as the first recording.
            _objRecordAudioVM.OnStartRecordingAudio();
        }

        private void BtnStopRecording_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnStopRecordingAudio();
        }

        private void BtnStartRecording_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnStartRecordingAudio();
        }

        private void Replay_Click(object sender, RoutedEventArgs e)
        {
            _objRecordAudioVM.OnReplayAudio();
        }

        public void StopCurrentProcess()
        {
            // CurrentProcess is lower-cased and trimmed before comparing, so " Play " matches and
            // leads to OnStopAudio, "RECORD" leads to OnStopRecordingAudio, and any other value
            // stops nothing.
            if (_objRecordAudioVM.CurrentProcess.ToLower().Trim() == "play".ToLower() || _objRecordAudioVM.CurrentProcess.ToLower().Trim() == "replay".ToLower() ||
                _objRecordAudioVM.CurrentProcess.ToLower().Trim() == "pause".ToLower())
            {
                _objRecordAudioVM.OnStopAudio();
            }
            else if (_objRecordAudioVM.CurrentProcess.ToLower().Trim() == "record".ToLower())
            {
                _objRecordAudioVM.OnStopRecordingAudio();
            }
            // The reset runs in every case, including when CurrentProcess matched none of the
            // names.
            _objRecordAudioVM.ResetRecorderView();
        }
    }
}
