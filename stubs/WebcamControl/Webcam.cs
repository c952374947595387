// Stand-in for the WebcamControl library's Webcam: the WPF element that shows the live picture of
// the chosen video device, records it and keeps snapshots. No capture device is reachable from
// this stand-in (EncoderDevices finds none), so capture cannot start and no file is written.
using System;
using System.Drawing;
using System.Windows;
using Microsoft.Expression.Encoder;
using Microsoft.Expression.Encoder.Devices;

namespace WebcamControl
{
    public class Webcam : FrameworkElement, IDisposable
    {
        public static readonly DependencyProperty VideoDeviceProperty = DependencyProperty.Register("VideoDevice", typeof(EncoderDevice), typeof(Webcam));
        public static readonly DependencyProperty AudioDeviceProperty = DependencyProperty.Register("AudioDevice", typeof(EncoderDevice), typeof(Webcam));

        private bool _bCapturing;
        private bool _bRecording;

        /// <summary>
        /// Folders where recordings and snapshots go.
        /// </summary>
        public string VideoDirectory { get; set; }
        public string ImageDirectory { get; set; }

        public int FrameRate { get; set; }
        public System.Drawing.Size FrameSize { get; set; }

        /// <summary>
        /// Starts the live picture of the chosen video device.
        /// </summary>
        public void StartCapture()
        {
            if (GetValue(VideoDeviceProperty) == null)
                throw new SystemErrorException("No video device is chosen.");
            _bCapturing = true;
        }

        public void StopCapture()
        {
            _bCapturing = false;
            _bRecording = false;
        }

        /// <summary>
        /// Records the live picture; it needs capture to be running.
        /// </summary>
        public void StartRecording()
        {
            if (!_bCapturing)
                throw new InvalidOperationException("Capture is not running.");
            _bRecording = true;
        }

        public void StopRecording()
        {
            if (!_bRecording)
                throw new InvalidOperationException("Nothing is being recorded.");
            _bRecording = false;
        }

        public void Dispose()
        {
            StopCapture();
        }
    }
}
