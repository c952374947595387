using evranex.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.magic.converter;
using evranex.com.utils;
using System.Windows.Data;
using System.Windows.Automation;
using MessageBoxManager = System.Windows.Forms.MessageBoxManager;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for BookInfo.xaml
    /// </summary>
    /// 
    public partial class BookInfo : UserControl
    {
        /// <summary>
        /// Gates every text-to-speech handler. While false, hovering reads nothing aloud.
        /// </summary>
        private bool _read = false;
        /// <summary>
        /// Static, so subscribers are shared across every BookInfo. It is raised with a null sender
        /// and null args, so handlers must not read either.
        /// </summary>
        public static event EventHandler HideBookInfo;
        /// <summary>
        /// Initializes a new instance of the <see cref="BookInfo"/> class.
        /// </summary>
        public BookInfo()
        {
            InitializeComponent();
            // Moves focus to the back button each time this view becomes visible.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UserControl_IsVisibleChanged);

            // The singleton view model keeps a reference to this control through these handlers.
            BookInfoViewModel.Instance.ApplyEnabledtStyle += new EventHandler(EnableStyle);
            BookInfoViewModel.Instance.ApplyDisabledStyle += new EventHandler(DisableStyle);
        }

        /// <summary>
        /// For Styling Dispaly Mode
        /// </summary>
        private void StyleForceUpdate(object sender,EventArgs e)
        {
            // Marshalled through the dispatcher so the button changes also work when the event is
            // raised off the UI thread.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.BtnRead.Focusable = false;
                BtnRead.ClearValue(FrameworkElement.StyleProperty);
                this.BtnRead.Style = this.FindResource("ReadButtonStyle") as Style;
            }));
        }

        /// <summary>
        /// Launches the specified object.
        /// </summary>
        public void launch_Bookinfo()
        {
            // Gives the back button tab index 11 and focuses it, so keyboard users start on Back.
            KeyboardNavigation.SetTabIndex(this.BtnBack, 11);
            Keyboard.Focus(this.BtnBack);
        }



        /// <summary>
        /// Hides the book info view.
        /// </summary>
        public void GoBack()
        {
            // Throws if DataContext is not a BookInfoViewModel. DataContext is set in
            // LibrarySection_SetBookInfoBindings.
            BookInfoViewModel objBookInfoViewModel = (BookInfoViewModel)this.DataContext;
            string id = objBookInfoViewModel.ProductVM.ID;
            // Checked for null so that no exception is thrown when nothing has subscribed.
            if (HideBookInfo != null)
                HideBookInfo(null, null);
        }


        /// <summary>
        /// Handles the Click event of the BtnBack control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            GoBack();
        }
        /// <summary>
        /// Handles the StylusUp event of the BtnBack control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StylusEventArgs"/> instance containing the event data.</param>
        private void BtnBack_StylusUp(object sender, StylusEventArgs e)
        {
            GoBack();
        }
        /// <summary>
        /// Handles the KeyDown event of the BtnBack control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void BtnBack_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Space both go back. The privacy policy view is hidden first.
            if(e.Key == Key.Return || e.Key == Key.Space)// Pressing Enter Key
            {
                ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility = false;
                GoBack();
            }
        }

        /// <summary>
        /// Handles the Loaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Both update badges share one resource string, upper-cased for display.
            LblForceUpdate.Content = evranex.Properties.Resources.UPDATE_CONTENT_TEXT.ToUpper();
            LblOptionalUpdate.Content = evranex.Properties.Resources.UPDATE_CONTENT_TEXT.ToUpper();
            LibrarySection.SetBookInfoBindings -= new EventHandler(LibrarySection_SetBookInfoBindings);
            LibrarySection.SetBookInfoBindings += new EventHandler(LibrarySection_SetBookInfoBindings);
            // Under a forced update, the update button shows with the disabled look but stays
            // focusable.
            if (BookInfoViewModel.Instance.ForceUpdate)
            {
                Btnupdate.Visibility = Visibility.Visible;
                Btnupdate.Style = this.FindResource("ReadDisableButtonStyle") as Style;
                Btnupdate.Focusable = true;
            }
            else
            {
                Btnupdate.Visibility = Visibility.Collapsed;
                BtnRead.Visibility = Visibility.Visible;
            }
        }

        //For Styling Dispaly Mode
        private void EnableStyle(object sender, EventArgs e)
        {
            // This branch touches controls without the dispatcher, so when ForceUpdate is true the
            // event must be raised on the UI thread.
            if (BookInfoViewModel.Instance.ForceUpdate)
            {
                BtnRead.Visibility = Visibility.Collapsed;
                Btnupdate.Visibility = Visibility.Visible;
                Btnupdate.Focusable = true;
                BtnArchive.Focusable = true;
                BtnArchive.Style = this.FindResource("ArchivesButtonStyle") as Style;
                // Read is made non-focusable so keyboard focus lands on the update button.
                this.BtnRead.Focusable = false;
                Btnupdate.Style = this.FindResource("ReadButtonStyle") as Style;
            }
            else
            {
                // Marshalled to the UI thread because this event may be raised from another
                // thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    BtnRead.Visibility = Visibility.Visible;
                    Btnupdate.Visibility = Visibility.Collapsed;
                    this.BtnRead.Focusable = true;
                    BtnArchive.Focusable = true;
                    // Local styles are cleared before the resources are reapplied, so a style left
                    // by DisableStyle does not stay in effect.
                    BtnRead.ClearValue(FrameworkElement.StyleProperty);
                    BtnArchive.ClearValue(FrameworkElement.StyleProperty);
                    this.BtnRead.Style = this.FindResource("ReadButtonStyle") as Style;
                    BtnArchive.Style = this.FindResource("ArchivesButtonStyle") as Style;                    
                }));
                
                
            }

        }

        private void DisableStyle(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                Btnupdate.Visibility = Visibility.Collapsed;
                BtnRead.Visibility = Visibility.Visible;
                // Both buttons become non-focusable, so the keyboard cannot reach them in this
                // state.
                BtnRead.Focusable = false;
                BtnArchive.Focusable = false;
                BtnRead.Style = null;
                BtnArchive.Style = null;
                BtnRead.Style = this.FindResource("ReadDisableButtonStyle") as Style;
                BtnArchive.Style = this.FindResource("ArchivesButtonDisableStyle") as Style;
            }));           
        }

        private void LibrarySection_SetBookInfoBindings(object sender, EventArgs e)
        {
            BoolToVisibilityConverter converter = new BoolToVisibilityConverter();
            converter.Value_False = Visibility.Collapsed;
            converter.Value_True = Visibility.Visible;

            InverseBoolToVisibilityConverter converterInverse = new InverseBoolToVisibilityConverter();
            converter.Value_False = Visibility.Collapsed;
            converter.Value_True = Visibility.Visible;
            // Falls back to the first product when none is selected. With an empty Products list,
            // ProductVM can stay null here.
            if(ProductsViewModel.Instance.Products.Count > 0 && MainViewModel.Instance.BookInfoVM.ProductVM == null)
            {
                MainViewModel.Instance.BookInfoVM.ProductVM = ProductsViewModel.Instance.Products[0];
            }
            // The handlers that cast DataContext to BookInfoViewModel rely on this assignment.
            // Before it runs, a null DataContext makes them throw.
            this.DataContext = MainViewModel.Instance.BookInfoVM;


            /* Binding Logic Written Easy to Understand */

            BoolToVisibilityConverter bConverter = new BoolToVisibilityConverter();
            bConverter.Value_True = System.Windows.Visibility.Visible;
            bConverter.Value_False = System.Windows.Visibility.Collapsed;

            // DownloadInfoConverter receives these three bound paths. Keep this list in the order
            // the converter reads them.
            List<KeyValuePair<string, IValueConverter>> converters = new List<KeyValuePair<string, IValueConverter>>();
            converters.Add(new KeyValuePair<string, IValueConverter>("DownloadedPercentage", null));
            converters.Add(new KeyValuePair<string, IValueConverter>("Downloading", null));
            converters.Add(new KeyValuePair<string, IValueConverter>("Downloaded", null));

            LblPercentage.SetBinding(ContentProperty, CommonUtil.GetMultiBinding(converters, this.Resources["DownloadInfoConverter"] as DownloadInfoConverter, MainViewModel.Instance.BookInfoVM, PropertyType.Direct));
            viewAnimation.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ShowAnimation", bConverter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            ProductCircularProgressbar.SetBinding(VisibilityProperty, CommonUtil.GetBinding("Downloading", bConverter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            GrdOptionalUpdate.SetBinding(VisibilityProperty, CommonUtil.GetBinding("OptionalUpdate ", bConverter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            GrdForceUpdate.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ForceUpdate ", bConverter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            IntValueToVisibilityConverter intVisibility = new IntValueToVisibilityConverter();
            // Download and ResumeDownload both key off DownloadedPercentage, with "-1" and
            // "-1,100" passed to their converters.
            intVisibility.SetValues("-1", true);
            Download.SetBinding(VisibilityProperty, CommonUtil.GetBinding("DownloadedPercentage", intVisibility, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));

            IntValueToVisibilityConverter intResumeVisibility = new IntValueToVisibilityConverter();
            intResumeVisibility.SetValues("-1,100", false);
            ResumeDownload.SetBinding(VisibilityProperty, CommonUtil.GetBinding("DownloadedPercentage", intResumeVisibility, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            LblNoDataAvailable.SetBinding(VisibilityProperty, CommonUtil.GetBinding("NoDataAvailableVisibility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            GrdTimeSpentPercent.SetBinding(VisibilityProperty, CommonUtil.GetBinding("NoDataAvailableVisibility", converterInverse, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            GrdTimeSpentGroup.SetBinding(VisibilityProperty, CommonUtil.GetBinding("BookReadGroupVisibility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            TimeSpentAnimation.SetBinding(VisibilityProperty, CommonUtil.GetBinding("BookReadGroupVisibility", converterInverse, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            // Uses PropertyType.ChangeEvent, unlike the OneWay visibility bindings.
            LblAnalyticsPercentage.SetBinding(ContentProperty, CommonUtil.GetBinding("ReadStatusPercent", null, MainViewModel.Instance.BookInfoVM, PropertyType.ChangeEvent));
            BookmarksAnimation.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converterInverse, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            HighlightsAnimation.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converterInverse, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            NotesAnimation.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converterInverse, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            txtBookmarksValue.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            txtHighlightsValue.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            txtNotesValue.SetBinding(VisibilityProperty, CommonUtil.GetBinding("AnalyticsSectionVisibility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));

            /*Analysis GroupBox Visiblity*/
            GrdAnalytics.SetBinding(VisibilityProperty, CommonUtil.GetBinding("BookInfoAnalyticsVisbility", converter, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            TxtTitle.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("Title", null, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));
            TxtAuthor.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("ProductVM.Author", null, MainViewModel.Instance.BookInfoVM, PropertyType.OneWay));

            /* For Updating CircularProgressbar Percentage From Download Percent*/
            BookInfoViewModel.Instance.UpdateCpbPercentage -= UpdateCircularProgressbarPercentage;
            BookInfoViewModel.Instance.UpdateCpbPercentage += UpdateCircularProgressbarPercentage;
        }

        /// <summary>
        /// Updates the circular progressbar percentage.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CpbPercentageEventArgs"/> instance containing the event data.</param>
        private void UpdateCircularProgressbarPercentage(object sender, evranex.com.magic.events.CpbPercentageEventArgs e)
        {
            CpbAnalytics.Percentage = e.CpbPercentageValue;
        }

        /// <summary>
        /// Handles the Unloaded event of the UserControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            /* Unregister the CpbPercentageEventArgs */
            BookInfoViewModel.Instance.UpdateCpbPercentage -= UpdateCircularProgressbarPercentage;

            LibrarySection objLibrarySection = new LibrarySection();
            objLibrarySection.IsEnabled = true;
            objLibrarySection.info_dock.IsEnabled = true;
        }


        /// <summary>
        /// Handles the MouseUp event of the GrdOptionalUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void GrdOptionalUpdate_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by GrdOptionalUpdate_StylusUp.
            if (e.StylusDevice != null)
                return;
            OptionalUpdate();
        }

        /// <summary>
        /// Handles the StylusUp event of the GrdOptionalUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StylusEventArgs"/> instance containing the event data.</param>
        private void GrdOptionalUpdate_StylusUp(object sender, StylusEventArgs e)
        {
            OptionalUpdate();
        }


        private void OptionalUpdate()
        {
            // Any exception, including one from a null ProductVM, ends the tap with the generic
            // error message.
            try
            {
                ProductViewModel objProductViewModel = BookInfoViewModel.Instance.ProductVM;
                // Taps are ignored while the product is being archived.
                if (objProductViewModel.Archiving)
                {
                    objProductViewModel = null;
                    return;
                }
                // Network availability is checked when Yes is pressed, not when the dialog opens.
                // Offline at that point, a message is shown and nothing is upgraded.
                Action action_Yes = new Action(() =>
                {
                    if (!Network.IsAvailable)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        objProductViewModel = null;
                        return;
                    }
                    objProductViewModel.UpgradeProduct.Execute(null);
                });
                // Declining the update still opens the book's current version.
                Action action_No = new Action(() =>
                {
                    objProductViewModel.SelectProduct.Execute(null);
                });

                // The prompt appears only when no animation is showing and the app is not offline.
                // Offline, the current version opens with no prompt. Online with the animation
                // showing, the tap does nothing.
                if ((objProductViewModel.ShowAnimation == false) && ProductsViewModel.Instance.Mode != ProductMode.Offline)
                {
                    /* Changing the Message Box Identity */
                    MessageBoxManager.Yes = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
                    MessageBoxManager.No = evranex.Properties.Resources.NOT_NOW_CONTENT_TEXT;
                    // Register relabels the buttons of the next message box. It must come after
                    // the captions are set and before ShowMessage, and Unregister must follow it,
                    // so the custom captions apply to this dialog and to no later one.
                    MessageBoxManager.Register();
                    CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.YesNo, action_Yes, action_No);
                    MessageBoxManager.Unregister();
                }
                else if (ProductsViewModel.Instance.Mode == ProductMode.Offline)
                {
                    objProductViewModel.SelectProduct.Execute(null);
                }
                objProductViewModel = null;
            }
            catch
            {
                MessageBoxManager.Unregister();
                CommonUtil.ShowMessage(evranex.Properties.Resources.UNEXPECTED_ERROR_OTHERS.Replace("{{supportmail}}", Config.SupportEmail));
            }
        }


        /// <summary>
        /// Handles the MouseUp event of the GrdForceUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void GrdForceUpdate_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by GrdForceUpdate_StylusUp.
            if (e.StylusDevice != null)
                return;
            ForceUpdate();
            // Marked handled so the MouseUp does not bubble on to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the StylusUp event of the GrdForceUpdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StylusEventArgs"/> instance containing the event data.</param>
        private void GrdForceUpdate_StylusUp(object sender, StylusEventArgs e)
        {
            ForceUpdate();
        }


        private void ForceUpdate()
        {
            // Any exception leaves the screen as it was and shows the generic error message.
            try
            {
                ProductViewModel objProductViewModel = BookInfoViewModel.Instance.ProductVM;
                // Taps are ignored while archiving.
                if (objProductViewModel.Archiving)
                {
                    objProductViewModel = null;
                    return;
                }
                // Buttons are restyled before the dialog, so Btnupdate takes focus and the read
                // style even if the dialog is skipped.
                if (objProductViewModel.ForceUpdate)
                {
                    Btnupdate.Visibility = Visibility.Visible;
                    Btnupdate.Focusable = true;
                    BtnRead.Focusable = false;
                    BtnRead.Style = null;
                    Btnupdate.Style = this.FindResource("ReadButtonStyle") as Style;
                }
                // OK runs SelectProduct, not UpgradeProduct as the optional-update path does.
                Action action_Ok = new Action(() =>
                {
                    if (!Network.IsAvailable)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        objProductViewModel = null;
                        return;
                    }
                    objProductViewModel.SelectProduct.Execute(null);
                }); 

                if ((objProductViewModel.ShowAnimation == false) && ProductsViewModel.Instance.Mode != ProductMode.Offline)
                {
                    MessageBoxManager.OK = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
                    // Only the OK caption is relabelled; Cancel keeps its default text and has no
                    // action.
                    MessageBoxManager.Register();
                    CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.OKCancel, action_Ok, null);
                    MessageBoxManager.Unregister();
                }
                else if (ProductsViewModel.Instance.Mode == ProductMode.Offline)
                {
                    objProductViewModel.SelectProduct.Execute(null);
                }
                objProductViewModel = null;
            }
            catch
            {
                MessageBoxManager.Unregister();
                CommonUtil.ShowMessage(evranex.Properties.Resources.UNEXPECTED_ERROR_OTHERS.Replace("{{supportmail}}", Config.SupportEmail));
            }
        }

        /// <summary>
        /// Handles the Click event of the Download control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            ThumbnailClicked();
        }

        /// <summary>
        /// Handles the Click event of the ResumeDownload control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ResumeDownload_Click(object sender, RoutedEventArgs e)
        {
            ThumbnailClicked();
        }

        /// <summary>
        /// Handles the StylusUp event of the Download control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StylusEventArgs"/> instance containing the event data.</param>
        private void Download_StylusUp(object sender, StylusEventArgs e)
        {
            ThumbnailClicked();
        }



        /// <summary>
        /// Handles the MouseUp event of the Download control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Download_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by Download_StylusUp.
            if (e.StylusDevice != null)
                return;
            ThumbnailClicked();
        }

        /// <summary>
        /// Thumbnails the clicked.
        /// </summary>
        private void ThumbnailClicked()
        {
            // Starting or resuming the download is left to the view model. Every download-area tap
            // comes here.
            BookInfoViewModel.Instance.ThumnnailClicked();
        }

        /* Section for Text to Speech */

        /// <summary>
        /// Handles the MouseEnter event of the TxtDescription control.
        /// </summary>
        private void TxtDescription_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_read)
            {
                TextToSpeech.Instance.ReadText(TxtDescription.Text);
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of the TxtDescription control.
        /// </summary>
        private void TxtDescription_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_read)
            {
                TextToSpeech.Instance.StopReading();
            }
        }

        /// <summary>
        /// Handles the MouseEnter event of the GridThumbnailBorder control.
        /// </summary>
        private void GridThumbnailBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_read)
            {
                // With an empty author, only the title is read aloud.
                if (string.IsNullOrEmpty(TxtAuthor.Text))
                    TextToSpeech.Instance.ReadText(TxtTitle.Text);
                else
                    TextToSpeech.Instance.ReadText(TxtTitle.Text + "    Written By  " + TxtAuthor.Text);
            }
        }

        /// <summary>
        /// Handles the MouseLeave event of the GridThumbnailBorder control.
        /// </summary>
        private void GridThumbnailBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_read)
            {
                TextToSpeech.Instance.StopReading();
            }
        }
        /*End Section for Text to Speech */
        /// <summary>
        /// Reads the button clicked.
        /// </summary>
        private void ReadButtonClicked()
        {
            /* Checking Product Downloaded or Not for Navigation. No Navigation if not downloaded */
            if (BookInfoViewModel.Instance.ProductVM.IsPreProcessing || !BookInfoViewModel.Instance.ProductVM.IsDownloaded)
            {
                // Nothing happens while the product is preprocessing or not downloaded, and no
                // message is shown.
                return;
            }

            /* Checking Theme Downloaded or Not for Navigation. No Navigation if not downloaded */
            try
            {
                if (!BookInfoViewModel.Instance.ProductVM.IsDownloaded)
                {
                    // Display the Message "Resource is not available. Please try after sometime."
                    CommonUtil.ShowMessage(evranex.Properties.Resources.UNDOWNLOADED_CONTENT_MSG);
                    return;
                }
                else if (BookInfoViewModel.Instance.ProductVM.Type.Equals(ProductType.THEME) && !BookInfoViewModel.Instance.ProductVM.ProductPath.ToLower().Equals("themed".ToLower()))
                {
                    // Runs only for THEME products whose path is not "themed", compared
                    // case-insensitively.
                    if (!BookInfoViewModel.Instance.ProductVM.CheckTheme())
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.UNSUCCESSFUL_DOWNLOAD_MSG);
                        return;
                    }
                    BookInfoViewModel.Instance.ProductVM.UpdateThemeDownloadCompleteStatus(); /* For downloading dummy theme */
                }
            }
            catch
            {
                // A theme that could not be checked or moved is not opened.
                CommonUtil.ShowMessage(evranex.Properties.Resources.UNSUCCESSFUL_DOWNLOAD_MSG);
                return;
            }



            // Order matters: a forced update wins over an optional one, and a plain open happens
            // only when neither applies and BookInfoViewModel.Downloaded is true.
            if (BookInfoViewModel.Instance.ProductVM.ForceUpdate)
            {
                ForceUpdate();
            }
            else if (BookInfoViewModel.Instance.ProductVM.OptionalUpdate)
            {
                OptionalUpdate();
            }
            else if (BookInfoViewModel.Instance.Downloaded)
            {
                BookInfoViewModel.Instance.ProductVM.SelectProduct.Execute(null);
                // Set after the open command, so the info view is flagged visible once the book
                // opens.
                ComponentVisibilityManager.Instance.BookInfoVisibility = true;
            }
        }
        /// <summary>
        /// Handles the Click event of the BtnRead control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnRead_Click(object sender, RoutedEventArgs e)
        {
            ReadButtonClicked();
        }

        /// <summary>
        /// Shared by BtnRead and Btnupdate. ReadButtonClicked routes to ForceUpdate or
        /// OptionalUpdate when the product needs one.
        /// </summary>
        private void BtnRead_StylusButtonUp(object sender, StylusButtonEventArgs e)
        {
            ReadButtonClicked();
        }

        /// <summary>
        /// Tapping the cover acts the same as the Read button.
        /// </summary>
        private void ImgContainer_MouseUp_1(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by ImgContainer_StylusUp_1.
            if (e.StylusDevice != null)
                return;
            ReadButtonClicked();
        }

        private void ImgContainer_StylusUp_1(object sender, StylusEventArgs e)
        {
            ReadButtonClicked();
        }

        /// <summary>
        /// Handles the StylusUp event of the BtnArchive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="StylusEventArgs"/> instance containing the event data.</param>
        private void BtnArchive_StylusUp(object sender, StylusEventArgs e)
        {
            ArchiveProduct();
        }

        /// <summary>
        /// Handles the MouseEnter event of the LblPercentage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void LblPercentage_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoViewModel = (BookInfoViewModel)this.DataContext;
            // For DownloadedPercentage 42, the name is "42Percentage" followed directly by the
            // downloading text, with no space between.
            AutomationProperties.SetName(LblPercentage, bookInfoViewModel.DownloadedPercentage + "Percentage" + evranex.Properties.Resources.DOWNLOADING_TEXT);
            LblPercentage.ToolTip = bookInfoViewModel.DownloadedPercentage + "Percentage" + evranex.Properties.Resources.DOWNLOADING_TEXT;
        }

        /// <summary>
        /// Handles the MouseEnter event of the TimeSpentAnimation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        private void TimeSpentAnimation_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoViewModel = (BookInfoViewModel)this.DataContext;
            // For ReadStatusPercent 30, the tooltip reads "Book read 30percentage completed" and
            // the name reads "30 percentage completed".
            GrdTimeSpentGroup.ToolTip = "Book read " + bookInfoViewModel.ReadStatusPercent + "percentage completed";
            AutomationProperties.SetName(GrdTimeSpentGroup, bookInfoViewModel.ReadStatusPercent + " percentage completed");
        }

        /// <summary>
        /// Handles the AccessKeyPressed event of the BtnRead control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AccessKeyPressedEventArgs"/> instance containing the event data.</param>
        private void BtnRead_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            // Shared by BtnRead and Btnupdate, so an access key behaves like a click on either.
            ReadButtonClicked();
        }

        /// <summary>
        /// Handles the AccessKeyPressed event of the BtnArchive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="AccessKeyPressedEventArgs"/> instance containing the event data.</param>
        private void BtnArchive_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
        }

        private void GrdForceUpdate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Space run the forced update when one is required. Otherwise they start or
            // resume the download, as a thumbnail tap does.
            if(e.Key == Key.Return || e.Key == Key.Space)// Pressing Enter Key
            {
                if (BookInfoViewModel.Instance.ForceUpdate)
                {
                    ForceUpdate();
                }
                else
                {
                    ThumbnailClicked();
                }
            }
        }

        /// <summary>
        /// Triggers when visibility of <see cref="BookInfo"/> changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        public void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                // Focus is deferred to ContextIdle so it runs after layout has settled. Focusing
                // the moment visibility flips can fail while the element cannot yet take focus.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    this.BtnBack.Focus();
                }));
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the BtnArchive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        private void BtnArchive_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter and Space archive. Other keys stay unhandled so normal keyboard
            // navigation continues.
            if (e.Key == Key.Return || e.Key == Key.Space)// Pressing Enter Key
            {
                ArchiveProduct();
                e.Handled = true;
                return;
            }
            e.Handled = false;
        }

        private void bookmarks_grid_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoVM = (BookInfoViewModel)this.DataContext;
            // For BookmarksCreated 3, the tooltip is "3" followed directly by the resource text.
            bookmarks_grid.ToolTip = bookInfoVM.BookmarksCreated + evranex.Properties.Resources.BOOKMARKS_NUMBER_TOOLTIP;
        }

        private void highlight_grid_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoVM = (BookInfoViewModel)this.DataContext;
            highlight_grid.ToolTip = bookInfoVM.HighlightsCreated + evranex.Properties.Resources.HIGHLIGHT_NUMBER_TOOLTIP;
        }

        private void notes_grid_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoVM = (BookInfoViewModel)this.DataContext;
            notes_grid.ToolTip = bookInfoVM.NotesCreated+ evranex.Properties.Resources.NOTES_NUMBER_TOOLTIP;
        }

        private void GrdTimeSpentPercent_MouseEnter(object sender, MouseEventArgs e)
        {
            BookInfoViewModel bookInfoVM = (BookInfoViewModel)this.DataContext;
            // This writes the same tooltip as TimeSpentAnimation_MouseEnter, but holds only the
            // raw value. Whichever element was hovered last decides what is shown.
            GrdTimeSpentGroup.ToolTip = bookInfoVM.ReadStatusPercent;
        }

        /// <summary>
        /// Handles the Click event of the BtnArchive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnArchive_Click(object sender, RoutedEventArgs e)
        {
            ArchiveProduct();
        }

        /// <summary>
        /// Archives the product.
        /// </summary>
        private void ArchiveProduct()
        {
            // Archiving is ignored until the product is downloaded and has finished preprocessing.
            if (!BookInfoViewModel.Instance.ProductVM.IsDownloaded || BookInfoViewModel.Instance.ProductVM.IsPreProcessing)
            {
                return; // No Navigation
            }
            // && binds tighter than ||, so each line is one pair: the role's archive flag is off
            // and the user type matches. Matching is exact and case-sensitive, so a user type
            // other than "LEARNER", "IND_LEARNER" or "IND_USER" is never blocked here.
            if (!evranex.com.magic.config.Config.AllowLearnerToArchive && LoginVM.Instance.UserTypeInJSON.Equals("LEARNER") ||
                !evranex.com.magic.config.Config.AllowIndLearnerToArchive && LoginVM.Instance.UserTypeInJSON.Equals("IND_LEARNER") ||
                !evranex.com.magic.config.Config.AllowIndUserToArchive && LoginVM.Instance.UserTypeInJSON.Equals("IND_USER"))
            {
                CommonUtil.ShowMessage(evranex.Properties.Resources.ARCHIVE_PERMISSION_MSG);
                return;
            }
            BookInfoViewModel.Instance.Archive.Execute(null);
        }

        /// <summary>
        /// Handles the Click event of the Btnupdate control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Btnupdate_Click(object sender, RoutedEventArgs e)
        {
            // Btnupdate always runs the forced-update flow.
            ForceUpdate();
        }

        
    }
}
