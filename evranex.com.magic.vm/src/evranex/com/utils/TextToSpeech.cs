using System;
using System.Speech.Synthesis;
using Newtonsoft.Json.Linq;
using evranex.com.magic.events;

namespace evranex.com.utils
{
    /// <summary>
    /// Reads texts aloud with Windows' speech synthesis, for the book info panel and for the reader.
    /// </summary>
    public class TextToSpeech
    {
        public static TextToSpeech Instance { get; } = new TextToSpeech();

        private readonly SpeechSynthesizer _objSynthesizer = new SpeechSynthesizer();
        private Prompt _objReaderPrompt;
        private string _strResponseFunction;

        /// <summary>
        /// Raised when the text the reader asked for has been read or stopped; the reader's function gets "completed" or "stopped".
        /// </summary>
        public event EventHandler<ReaderResponseEventArgs> InvokeReaderMethodWithResponseData;

        private TextToSpeech()
        {
            _objSynthesizer.SpeakCompleted += OnSpeakCompleted;
        }

        /// <summary>
        /// Reads the reader's text; strJSON holds "text" and the "responseFunction" to call when it ends.
        /// </summary>
        public void PlaySpeech(string strJSON)
        {
            JObject objRequest = JObject.Parse(strJSON);
            ReadText((string)objRequest["text"]);
            _strResponseFunction = (string)objRequest["responseFunction"];
        }

        public void PauseSpeech()
        {
            if (_objSynthesizer.State == SynthesizerState.Speaking)
                _objSynthesizer.Pause();
        }

        public void ResumeSpeech()
        {
            if (_objSynthesizer.State == SynthesizerState.Paused)
                _objSynthesizer.Resume();
        }

        public void StopSpeech()
        {
            StopReading();
        }

        /// <summary>
        /// Stops what is being read and reads strText.
        /// </summary>
        public void ReadText(string strText)
        {
            StopReading();
            _objReaderPrompt = _objSynthesizer.SpeakAsync(strText);
        }

        public void StopReading()
        {
            ResumeSpeech();
            _objSynthesizer.SpeakAsyncCancelAll();
        }

        private void OnSpeakCompleted(object sender, SpeakCompletedEventArgs e)
        {
            if (e.Prompt != _objReaderPrompt || string.IsNullOrEmpty(_strResponseFunction))
                return;
            string strFunction = _strResponseFunction;
            _strResponseFunction = null;
            InvokeReaderMethodWithResponseData?.Invoke(this, new ReaderResponseEventArgs(strFunction, e.Cancelled ? "stopped" : "completed"));
        }
    }
}
