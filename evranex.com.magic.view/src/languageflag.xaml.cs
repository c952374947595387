/*
 * Shows a flag image for the language item it is bound to and runs that item's select command when
 * the image is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using evranex.com.magic.vm;
using System.Windows.Media.Imaging;

namespace evranex.com.magic.view
{
    public partial class LanguageFlag : UserControl
    {
        MultiLanguageItemViewModel objMultiLanguageItemViewModel;

        public LanguageFlag()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must be a MultiLanguageItemViewModel by load time, since the cast throws
            // otherwise; the field is used again on click.
            objMultiLanguageItemViewModel = (MultiLanguageItemViewModel)this.DataContext;

            // The image path is the language value's name plus ".png", as a relative component
            // resource.
            ImgLanguage.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/" + objMultiLanguageItemViewModel.Language.ToString() + ".png", UriKind.Relative));
        }

        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ImgLanguage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            objMultiLanguageItemViewModel.ItemSelect.Execute(null);
        }
    }
}
