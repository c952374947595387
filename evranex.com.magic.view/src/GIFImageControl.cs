using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace evranex.com.magic.view
{
    /// <summary>
    /// WPF Image that animates a GIF through GDI+ ImageAnimator and copies each new frame into
    /// Source.
    /// </summary>
    public class GIFImageControl : System.Windows.Controls.Image
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr DeleteObject(IntPtr hDc);

        private Bitmap _Bitmap;
        private string _Path;

        public GIFImageControl(string path)
        {
            _Path = path;
            _Bitmap = (Bitmap)System.Drawing.Image.FromFile(path);
            // The first frame is shown at once; a single-frame image raises no frame change.
            this.Source = GetBitmapSource(_Bitmap);
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The bitmap is released on unload, so a later load opens the file again.
            if (_Bitmap == null)
            {
                _Bitmap = (Bitmap)System.Drawing.Image.FromFile(_Path);
            }
            System.Drawing.ImageAnimator.Animate(_Bitmap, OnFrameChanged);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Stopping drops the animator's reference to this control, and disposing the bitmap
            // unlocks the file.
            if (_Bitmap != null)
            {
                System.Drawing.ImageAnimator.StopAnimate(_Bitmap, OnFrameChanged);
                _Bitmap.Dispose();
                _Bitmap = null;
            }
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            // ImageAnimator raises this off the UI thread, and Source may only be set on the
            // dispatcher thread, so the update is queued there.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new OnFrameChangedDelegate(OnFrameChangedInMainThread));
        }

        private delegate void OnFrameChangedDelegate();
        private void OnFrameChangedInMainThread()
        {
            // A frame queued before the unload finds the bitmap already released.
            if (_Bitmap == null)
            {
                return;
            }
            ImageAnimator.UpdateFrames(_Bitmap);
            this.Source = GetBitmapSource(_Bitmap);
            this.InvalidateVisual();
        }

        private BitmapSource GetBitmapSource(System.Drawing.Bitmap gdiBitmap)
        {

            // GetHbitmap creates a GDI bitmap the caller owns. The pixels are copied into the
            // BitmapSource, so the handle is deleted next. Otherwise one handle is kept per frame.
            IntPtr hBitmap = gdiBitmap.GetHbitmap();

            BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            DeleteObject(hBitmap);

            return bitmapSource;
        }
    }
}
