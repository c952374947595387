using System;
using System.IO;
using System.Windows.Media;
using NAudio.Wave;
using evranex.com.magic.config;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Records the user's voice from the default microphone into a wave file, plays it back, and attaches it.
    /// </summary>
    public class AudioManager
    {
        public static AudioManager Instance { get; } = new AudioManager();

        private WaveInEvent _objWaveIn;
        private WaveFileWriter _objWriter;
        private MediaPlayer _objPlayer;

        /// <summary>
        /// The recording attached last; the browser's page asks for it ("getAudioPath").
        /// </summary>
        public string AudioPath { get; private set; } = string.Empty;

        /// <summary>
        /// Raised once a stopped recording is written and ready to play.
        /// </summary>
        public event EventHandler RecordingSaved;

        /// <summary>
        /// Raised when playing reaches the end of the recording.
        /// </summary>
        public event EventHandler PlaybackEnded;

        // The file being recorded and played; attaching copies it under a name of its own.
        private string RecordingFile { get { return Config.AudioRecordingPath + "Recording.wav"; } }

        /// <summary>
        /// Starts recording over any earlier recording, releasing it from the player first.
        /// </summary>
        public void StartRecording()
        {
            if (_objPlayer != null)
                _objPlayer.Close();
            Directory.CreateDirectory(Config.AudioRecordingPath);
            _objWaveIn = new WaveInEvent();
            _objWriter = new WaveFileWriter(RecordingFile, _objWaveIn.WaveFormat);
            _objWaveIn.DataAvailable += (sender, e) => _objWriter.Write(e.Buffer, 0, e.BytesRecorded);
            _objWaveIn.RecordingStopped += OnRecordingStopped;
            _objWaveIn.StartRecording();
        }

        /// <summary>
        /// Stops recording; RecordingSaved follows once the file is closed.
        /// </summary>
        public void StopRecording()
        {
            _objWaveIn.StopRecording();
        }

        // Raised on the thread that started recording, so the player is made on the UI thread.
        private void OnRecordingStopped(object sender, StoppedEventArgs e)
        {
            _objWriter.Dispose();
            _objWaveIn.Dispose();
            if (_objPlayer == null)
            {
                _objPlayer = new MediaPlayer();
                _objPlayer.MediaEnded += (s, ea) => PlaybackEnded?.Invoke(this, EventArgs.Empty);
            }
            _objPlayer.Open(new Uri(RecordingFile));
            RecordingSaved?.Invoke(this, EventArgs.Empty);
        }

        public void Play()
        {
            _objPlayer.Play();
        }

        public void Pause()
        {
            _objPlayer.Pause();
        }

        /// <summary>
        /// Stops playing and goes back to the start.
        /// </summary>
        public void Stop()
        {
            _objPlayer.Stop();
        }

        /// <summary>
        /// Plays the recording again from its start.
        /// </summary>
        public void Replay()
        {
            _objPlayer.Position = TimeSpan.Zero;
            _objPlayer.Play();
        }

        /// <summary>
        /// Keeps a copy of the recording under its own time-stamped name and makes it the attached one.
        /// </summary>
        public void Attach()
        {
            string strFile = Config.AudioRecordingPath + DateTime.Now.ToString("yyyyMMddHHmmss") + ".wav";
            File.Copy(RecordingFile, strFile, true);
            AudioPath = strFile;
        }
    }
}
