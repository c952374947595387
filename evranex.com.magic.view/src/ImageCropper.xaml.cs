using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using evranex.com.magic.config;
using evranex.com.magic.vm;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Shows the picture taken with the webcam or picked from a file (UserProfileImage.png in the folder Config.UserProfileImage);
    /// the user drags a square over it, and Crop saves that square as the profile picture.
    /// </summary>
    public partial class ImageCropper : Window
    {
        // The picture is shown at most this many pixels wide or high.
        private const double MaxSide = 400;

        private BitmapImage _objPicture;
        private Point _objDragStart;

        public ImageCropper()
        {
            InitializeComponent();
            Title = Config.ApplicationName;
        }

        /// <summary>
        /// Shows the picture scaled to fit, with the largest centred square chosen.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _objPicture = new BitmapImage();
            _objPicture.BeginInit();
            _objPicture.StreamSource = new MemoryStream(File.ReadAllBytes(Config.UserProfileImage + "\\UserProfileImage" + ".png"));
            _objPicture.EndInit();

            double dScale = Math.Min(1, MaxSide / Math.Max(_objPicture.PixelWidth, _objPicture.PixelHeight));
            ImgPicture.Source = _objPicture;
            CnvPicture.Width = ImgPicture.Width = _objPicture.PixelWidth * dScale;
            CnvPicture.Height = ImgPicture.Height = _objPicture.PixelHeight * dScale;

            double dSide = Math.Min(CnvPicture.Width, CnvPicture.Height);
            SetCrop((CnvPicture.Width - dSide) / 2, (CnvPicture.Height - dSide) / 2, dSide);
        }

        private void CnvPicture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _objDragStart = e.GetPosition(CnvPicture);
        }

        /// <summary>
        /// While the button is held, the square runs from where the drag started towards the mouse, kept inside the picture.
        /// </summary>
        private void CnvPicture_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            Point objNow = e.GetPosition(CnvPicture);
            double dSide = Math.Max(Math.Abs(objNow.X - _objDragStart.X), Math.Abs(objNow.Y - _objDragStart.Y));
            double dLeft = objNow.X < _objDragStart.X ? _objDragStart.X - dSide : _objDragStart.X;
            double dTop = objNow.Y < _objDragStart.Y ? _objDragStart.Y - dSide : _objDragStart.Y;
            dLeft = Math.Max(0, dLeft);
            dTop = Math.Max(0, dTop);
            dSide = Math.Min(dSide, Math.Min(CnvPicture.Width - dLeft, CnvPicture.Height - dTop));
            if (dSide >= 1)
                SetCrop(dLeft, dTop, dSide);
        }

        private void SetCrop(double dLeft, double dTop, double dSide)
        {
            Canvas.SetLeft(RectCrop, dLeft);
            Canvas.SetTop(RectCrop, dTop);
            RectCrop.Width = RectCrop.Height = dSide;
        }

        /// <summary>
        /// Saves the chosen square, in the picture's own pixels, as the profile picture.
        /// </summary>
        private void BtnCrop_Click(object sender, RoutedEventArgs e)
        {
            double dToPixels = _objPicture.PixelWidth / CnvPicture.Width;
            int iSide = (int)(RectCrop.Width * dToPixels);
            int iLeft = Math.Min((int)(Canvas.GetLeft(RectCrop) * dToPixels), _objPicture.PixelWidth - iSide);
            int iTop = Math.Min((int)(Canvas.GetTop(RectCrop) * dToPixels), _objPicture.PixelHeight - iSide);
            WebCamManager.Instance.SaveProfileImage(new CroppedBitmap(_objPicture, new Int32Rect(iLeft, iTop, iSide, iSide)));
            Close();
        }
    }
}
