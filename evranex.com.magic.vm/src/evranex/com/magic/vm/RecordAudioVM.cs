using System;
using MvvmFoundation.Wpf;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// The audio recorder: record, play back, pause, replay and attach a recording.
    /// </summary>
    public class RecordAudioVM : ObservableObject
    {
        public static RecordAudioVM Instance { get; } = new RecordAudioVM();

        private RecordAudioVM()
        {
            AudioManager.Instance.RecordingSaved += OnRecordingSaved;
            AudioManager.Instance.PlaybackEnded += OnPlaybackEnded;
            ResetRecorderView();
        }

        /// <summary>
        /// What the recorder is doing: "record", "play", "pause", "replay", or empty when idle.
        /// </summary>
        public string CurrentProcess { get; private set; }

        private bool _bRecordAudioGridVisibility;
        public bool RecordAudioGridVisibility { get { return _bRecordAudioGridVisibility; } set { _bRecordAudioGridVisibility = value; RaisePropertyChanged("RecordAudioGridVisibility"); } }

        private bool _bPlayAudioGridVisibility;
        public bool PlayAudioGridVisibility { get { return _bPlayAudioGridVisibility; } set { _bPlayAudioGridVisibility = value; RaisePropertyChanged("PlayAudioGridVisibility"); } }

        private bool _bPlayAudioVisibility;
        public bool PlayAudioVisibility { get { return _bPlayAudioVisibility; } set { _bPlayAudioVisibility = value; RaisePropertyChanged("PlayAudioVisibility"); } }

        private bool _bReplayAudioVisibility;
        public bool ReplayAudioVisibility { get { return _bReplayAudioVisibility; } set { _bReplayAudioVisibility = value; RaisePropertyChanged("ReplayAudioVisibility"); } }

        private bool _bAttachAudioEnability;
        public bool AttachAudioEnability { get { return _bAttachAudioEnability; } set { _bAttachAudioEnability = value; RaisePropertyChanged("AttachAudioEnability"); } }

        private bool _bShowAnimation;
        /// <summary>
        /// True while a stopped recording is being written.
        /// </summary>
        public bool ShowAnimation { get { return _bShowAnimation; } set { _bShowAnimation = value; RaisePropertyChanged("ShowAnimation"); } }

        public void OnStartRecordingAudio()
        {
            AudioManager.Instance.StartRecording();
            CurrentProcess = "record";
            PlayAudioGridVisibility = false;
            RecordAudioGridVisibility = true;
        }

        public void OnStopRecordingAudio()
        {
            CurrentProcess = string.Empty;
            ShowAnimation = true;
            AudioManager.Instance.StopRecording();
        }

        // The player shows once the file is written, unless the view was reset meanwhile.
        private void OnRecordingSaved(object sender, EventArgs e)
        {
            if (!ShowAnimation)
                return;
            ShowAnimation = false;
            RecordAudioGridVisibility = false;
            PlayAudioGridVisibility = true;
            PlayAudioVisibility = true;
            ReplayAudioVisibility = false;
            AttachAudioEnability = true;
        }

        public void OnPlayAudio()
        {
            AudioManager.Instance.Play();
            CurrentProcess = "play";
            PlayAudioVisibility = false;
            ReplayAudioVisibility = false;
            AttachAudioEnability = false;
        }

        public void OnPauseAudio()
        {
            AudioManager.Instance.Pause();
            CurrentProcess = "pause";
            PlayAudioVisibility = true;
        }

        public void OnStopAudio()
        {
            AudioManager.Instance.Stop();
            CurrentProcess = string.Empty;
            PlayAudioVisibility = true;
            ReplayAudioVisibility = false;
            AttachAudioEnability = true;
        }

        public void OnReplayAudio()
        {
            AudioManager.Instance.Replay();
            CurrentProcess = "replay";
            PlayAudioVisibility = false;
            ReplayAudioVisibility = false;
            AttachAudioEnability = false;
        }

        // At the end only replay starts it again.
        private void OnPlaybackEnded(object sender, EventArgs e)
        {
            CurrentProcess = string.Empty;
            ReplayAudioVisibility = true;
            AttachAudioEnability = true;
        }

        /// <summary>
        /// Attaches the recording and makes the recorder ready for a new one.
        /// </summary>
        public void OnAttachAudio()
        {
            AudioManager.Instance.Attach();
            ResetRecorderView();
        }

        public void ResetRecorderView()
        {
            CurrentProcess = string.Empty;
            ShowAnimation = false;
            RecordAudioGridVisibility = true;
            PlayAudioGridVisibility = false;
            PlayAudioVisibility = true;
            ReplayAudioVisibility = false;
            AttachAudioEnability = false;
        }
    }
}
