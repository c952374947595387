/*
 * Shows one notification, taken from a NotificationItemVM DataContext, as a clickable row in the
 * notification popup. On load it binds the text fields, sets read or unread styling, loads an
 * optional thumbnail and picks an icon from the title. A mouse click, pen tap, or Return/Space key
 * goes to OnItemClick. OnItemClick marks the item read, closes the popup and resets the assignment
 * and assessment viewers, then routes by category or hands off to ActionableObjectManager. All
 * shared state is reached through singleton view models and static events, and logout detaches the
 * click handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using evranex.com.magic.config;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.utils;
using evranex.Properties;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for NotificationItem.xaml
    /// </summary>
    public partial class NotificationItem : UserControl
    {

        /// <summary>
        /// Static event raised with null sender and args each time an unread item finishes loading;
        /// because it is static, one subscriber hears it from every item.
        /// </summary>
        public static event EventHandler DisableMarkAllAsRead;
       
        

        /// <summary>
        /// Holds the cursor ClickableArea had before the load handler changes it; it is set on load
        /// and cleared on unload.
        /// </summary>
        private Cursor _objCursor;
        /// <summary>
        /// Static event raised when a Product notification's entity cannot be found in the product
        /// list, just before the click handler returns.
        /// </summary>
        public static event EventHandler BacktoNoti;


      

        /// <summary>
        /// Escape handling and the logout subscription are wired here; the click, stylus and
        /// mark-read handlers are attached later, in OnUserControlLoaded.
        /// </summary>
        public NotificationItem()
        {
            InitializeComponent();
            this.KeyUp += HandleEsc;
            Init();
        }

        private void Init()
        {
            // The logout handler removes itself, so each item keeps this subscription only until
            // the first logout.
            LoginVM.Instance.OnLogout += Instance_OnLogout;
        }

        private void ClickableArea_StylusUp(object sender, StylusEventArgs e)
        {
            // Pen taps are ignored while NotificationManipulation is set; the null arguments get
            // past OnItemClick's stylus check, so the tap is handled only here.
            if (!NotificationItemsVM.Instance.NotificationManipulation)
            {
                OnItemClick(null, null);
            }
        }
       

        private void ClickableArea_StylusDown(object sender, StylusEventArgs e)
        {
            //not in use
        }

        /// <summary>
        /// On notification item click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemClick(object sender, MouseButtonEventArgs e)
        {
            // A pen tap was already taken by ClickableArea_StylusUp.
            if (e != null && e.StylusDevice != null)
                return;
            // The DataContext must be a NotificationItemVM; any other type makes this cast throw.
            var objItem = (NotificationItemVM)DataContext;
            // Marking read happens before the ActionVisibility test, so clicking an item with no
            // action still turns it read-styled.
            UpdateReadLabel(objItem);
            // Only actionable items close the popup, reset the viewers and navigate.
            if (objItem.ActionVisibility)
            {
                NotificationItemsVM.Instance.NotificationPopUpIsOpen = false;
                NotificationItemsVM.Instance.NotificationPopUpVisibility = false;
                UpdateCounter();

                // This runs for every category and may already have shown an update prompt; its
                // result only gates PerformAction at the end, so the category branches below still
                // run.
                bool isContentUpdate = CheckContentUpdate(objItem);

                // Category names are compared with case-sensitive ==, so a category of
                // "assignment" matches none of these branches and goes straight to PerformAction.
                if (objItem.NotificationCategory == "Assignment")
                {
                    // Assignment and Assessment ping before hiding the header buttons, so an
                    // offline return leaves them as they were.
                    bool isConnected = MainViewModel.Instance.PingNetwork();
                    // Offline returns here, before the header items are hidden and before
                    // PerformAction.
                    if (!isConnected)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        return;
                    }

                    // Four header items are hidden before the assignments view opens; the
                    // Assessment branch below hides the same four.
                    ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
                    ComponentVisibilityManager.Instance.SyncVisibility = false;
                    ComponentVisibilityManager.Instance.AssignmentButtonVisibility = false;
                    ComponentVisibilityManager.Instance.NotificationVisibility = false;
                    MainViewModel.Instance.AssignmentsManager.AssignmentHeaderIconClicked();
                }

                if (objItem.NotificationCategory == "Assessment")
                {
                    // Same ping and early return as the Assignment branch, followed by opening the
                    // assessment view.
                    bool isConnected = MainViewModel.Instance.PingNetwork();
                    if (!isConnected)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        return;
                    }

                    ComponentVisibilityManager.Instance.AssessmentButtonVisibility = false;
                    ComponentVisibilityManager.Instance.SyncVisibility = false;
                    ComponentVisibilityManager.Instance.AssignmentButtonVisibility = false;
                    ComponentVisibilityManager.Instance.NotificationVisibility = false;
                    AssessmentManager.Instance.OpenAssessment();
                }

                if (objItem.NotificationCategory == "Product")
                {
                    // Product notifications match a product by ID against EntityID, searching a
                    // snapshot copy of the product collection.
                    List<ProductViewModel> objProductList = ProductsViewModel.Instance.Products.ToList();
                    ProductViewModel objProduct = objProductList.Find(objTemp => objTemp.ID == objItem.EntityID);

                    if (objProduct != null)
                    {
                        // A product that is not downloaded or not extracted gets the book info
                        // view. There is no return after it, so PerformAction still runs if no
                        // update prompt was shown.
                        if (!objProduct.IsDownloaded || !objProduct.IsProductExtracted)
                        {
                            var product = new Product();
                            product.ShowBookInfo();
                        }
                    }

                    // When no product matches, the quoted title is shown with the not-found
                    // message and BacktoNoti is raised. The return skips PerformAction.
                    if (objProduct == null)
                    {
                        CommonUtil.ShowMessage("'" + objItem.EntityTitle.ToString() + "'" + evranex.Properties.Resources.PRODUCT_NOT_FOUND_ERROR);

                        if (BacktoNoti != null)
                        {
                            BacktoNoti(null, null);
                        }
                        return;
                    }
                }

                if (objItem.NotificationCategory == "Collaboration")
                {
                    List<ProductViewModel> objProductList = ProductsViewModel.Instance.Products.ToList();
                    // Collaboration matches by product Name against EntityTitle, not by ID. A
                    // product that is not ready opens book info, seeds BookInfoViewModel with the
                    // product and returns, unlike the Product branch. An unmatched title simply
                    // falls through.
                    ProductViewModel objProduct = objProductList.Find(objTemp => objTemp.Name == objItem.EntityTitle);
                    if (objProduct != null)
                    {
                        if (!objProduct.IsDownloaded || !objProduct.IsProductExtracted)
                        {
                            var product = new Product();
                            product.ShowBookInfo();
                            BookInfoViewModel.Instance.InitiateValues(objProduct);
                            return;
                        }
                    }
                }
                if (!isContentUpdate)
                {
                    // Six fields of the item are passed along; this is skipped whenever
                    // CheckContentUpdate reported an update.
                    ActionableObjectManager.Instance.PerformAction(objItem.NotificationCategory, objItem.NotificationType, objItem.NotificationSectionID, objItem.EntityID, objItem.EntityTitle, objItem.ObjectID);
                }
            }
        }

        /// <summary>
        /// Update the read label
        /// </summary>
        private void UpdateReadLabel(NotificationItemVM notificationItemVM)
        {
            // The Clicked command runs only for unread items, so repeat clicks do not re-run it,
            // while the background and cursor are reset on every click.
            if (!notificationItemVM.Read)
            {
                notificationItemVM.Clicked.Execute(null);
            }

            BrdrItem.Background = CommonUtil.ConvertColorToBrush(Application.Current.FindResource("ReadNotificationBg").ToString());
            ClickableArea.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Check for the content update
        /// </summary>
        /// <param name="item">Notification item contains important data</param>
        /// <returns>True if update required.</returns>
        private bool CheckContentUpdate(NotificationItemVM item)
        {
            // Returns true only when the type is "product-assign" (case-insensitive) and the
            // product with that ID has OptionalUpdate or ForceUpdate. OptionalUpdate is checked
            // first, so a product with both flags gets the optional prompt. Any exception is
            // logged and the method returns false.
            bool isUpdate = false;

            try
            {
                if (item.NotificationType.ToLower().Equals("product-assign"))
                {
                    List<ProductViewModel> objProductList = ProductsViewModel.Instance.Products.ToList();
                    ProductViewModel objProduct = objProductList.Find(objTemp => objTemp.ID == item.EntityID);
                    if (objProduct != null)
                    {
                        if (objProduct.OptionalUpdate)
                        {
                            OptionalUpdate(objProduct);
                            // Set true as soon as the helper is called, even when the helper
                            // showed nothing because the product was archiving or not on the shell
                            // page.
                            isUpdate = true;
                        }
                        else if (objProduct.ForceUpdate)
                        {
                            ForceUpdate(objProduct);
                            isUpdate = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: CheckContentUpdate() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }

            return isUpdate;
        }

        private void OptionalUpdate(ProductViewModel product)
        {
            try
            {
                // A product being archived gets no prompt.
                if (product.Archiving)
                {
                    product = null;
                    return;
                }

                Action YesAction = () =>
                {
                    // Network availability is checked when Yes is chosen, not when the prompt
                    // opens; offline shows a message instead of upgrading.
                    if (!Network.IsAvailable)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        product = null;
                        return;
                    }
                    product.UpgradeProduct.Execute(null);
                };

                Action NoAction = () =>
                {
                    product.SelectProduct.Execute(null);
                };

                // The prompt appears only when the product is not showing its animation and the
                // product mode is not ReadOnly; otherwise the method does nothing.
                bool isShellPage = !product.ShowAnimation && ProductsViewModel.Instance.Mode != ProductMode.ReadOnly;
                if (isShellPage)
                {
                    // Button captions are set and registered just around this one ShowMessage call
                    // and unregistered right after, so other message boxes keep their default
                    // captions.
                    System.Windows.Forms.MessageBoxManager.Yes = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
                    System.Windows.Forms.MessageBoxManager.No = evranex.Properties.Resources.NOT_NOW_CONTENT_TEXT;
                    System.Windows.Forms.MessageBoxManager.Register();
                    CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.YesNo, YesAction, NoAction);
                    System.Windows.Forms.MessageBoxManager.Unregister();
                }
                product = null;
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: OptionalUpdate() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        /// <summary>
        /// Forced-update variant: the same message resource is shown with OK/Cancel buttons. OK
        /// runs SelectProduct rather than UpgradeProduct, and Cancel has no action.
        /// </summary>
        private void ForceUpdate(ProductViewModel product)
        {
            try
            {
                // As in OptionalUpdate, an archiving product is skipped without any prompt.
                if (product.Archiving)
                {
                    product = null;
                    return;
                }

                Action YesAction = () =>
                {
                    if (!Network.IsAvailable)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);
                        product = null;
                        return;
                    }
                    product.SelectProduct.Execute(null);
                };

                bool isShellPage = !product.ShowAnimation && ProductsViewModel.Instance.Mode != ProductMode.ReadOnly;
                if (isShellPage)
                {
                    System.Windows.Forms.MessageBoxManager.OK = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
                    System.Windows.Forms.MessageBoxManager.Register();
                    CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.OKCancel, YesAction, null);
                    System.Windows.Forms.MessageBoxManager.Unregister();
                }
                product = null;
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: ForceUpdate() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        /// <summary>
        /// On load of the user control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void OnUserControlLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var objItem = (NotificationItemVM)DataContext;
                txtTitle.SizeChanged += txtTitle_SizeChanged;
                // The title is bound one-way and checked once right after binding; an empty title
                // collapses the text block.
                txtTitle.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("Title", objItem, PropertyType.OneWay));
                if (String.IsNullOrEmpty(txtTitle.Text))
                {
                    txtTitle.Visibility = Visibility.Collapsed;
                }


                // One converter instance serves both bindings. Because they are OneTime, later
                // changes to ActionVisibility or DateVisibility do not update the row.
                var objVisibilityConvertor = new BoolToVisibilityConverter {Value_False = Visibility.Collapsed,Value_True = Visibility.Visible};
                ImgAction.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ActionVisibility", objVisibilityConvertor, objItem, PropertyType.OneTime));
                GrdDate.SetBinding(VisibilityProperty, CommonUtil.GetBinding("DateVisibility", objVisibilityConvertor, objItem, PropertyType.OneTime));

                txtMessage.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("Message", objItem, PropertyType.OneWay));
                txtDescription.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("Description", objItem, PropertyType.OneWay));

                _objCursor = ClickableArea.Cursor;

                // Both branches attach the same three handlers; they differ only in background,
                // cursor and whether DisableMarkAllAsRead is raised.
                if (!objItem.Read)
                {
                    ClickableArea.MouseUp += OnItemClick;
                    ClickableArea.StylusUp += ClickableArea_StylusUp;
                    ClickableArea.StylusDown += ClickableArea_StylusDown;
                    ClickableArea.Cursor = Cursors.Hand;
                    BrdrItem.Background = CommonUtil.ConvertColorToBrush(Application.Current.FindResource("UnreadNotificationBg").ToString());
                    ClickableArea.Cursor = Cursors.Hand;
                    if (DisableMarkAllAsRead != null)
                    {
                        DisableMarkAllAsRead(null, null);
                    }
                }
                else
                {
                    ClickableArea.MouseUp += OnItemClick;
                    ClickableArea.StylusUp += ClickableArea_StylusUp;
                    ClickableArea.StylusDown += ClickableArea_StylusDown;
                    BrdrItem.Background = CommonUtil.ConvertColorToBrush(Application.Current.FindResource("ReadNotificationBg").ToString());
                    ClickableArea.Cursor = Cursors.Arrow;
                }

                // The thumbnail and icon load after the styling, so a failure in them is logged
                // without undoing the bindings above.
                LoadThumbnail(objItem.ThumbnailPath);
                UpdateItemIcon(objItem);
                // MarkRead is a static event, so raising it once restyles every loaded item.
                NotificationPopUp.MarkRead += NotificationPopUp_MarkRead;
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: OnUserControlLoaded() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        /// <summary>
        /// Load the thumbnail
        /// </summary>
        /// <param name="strFile">File of the thrumb nail</param>
        private void LoadThumbnail(string strFile)
        {
            try
            {
                // A missing or empty path collapses the thumbnail and leaves the text widths
                // unchanged.
                if (!File.Exists(strFile) || String.IsNullOrEmpty(strFile))
                {
                    GrdThumbnail.Visibility = Visibility.Collapsed;
                    return;
                }

                // With a thumbnail, both text blocks lose 70 from their MaxWidth, for example 300
                // becomes 230.
                txtMessage.MaxWidth = txtMessage.MaxWidth - 70;
                txtDescription.MaxWidth = txtDescription.MaxWidth - 70;

                var objBitmapImage = new BitmapImage();
                using (var stream = new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    objBitmapImage.BeginInit();
                    // OnLoad decodes the whole image during EndInit, so the using block can close
                    // the stream and the file is not held open.
                    objBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    objBitmapImage.StreamSource = stream;
                    objBitmapImage.EndInit();
                }

                ImgThumbNail.Source = objBitmapImage;
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: LoadThumbnail() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        private void UpdateItemIcon(NotificationItemVM item)
        {
            try
            {
                // The icon is picked from the Title, case-insensitively. For example "Homework"
                // gets the homework image and "News" falls to the update image. A null Title
                // throws, is logged, and leaves the icon unset.
                if (item.Title.ToLower().Equals("assessment"))
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/assessment_notification.png", UriKind.Relative));
                }
                else if (item.Title.ToLower().Equals("assignment") || item.Title.ToLower().Equals("homework"))
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/homework_notification.png", UriKind.Relative));
                }
                else if (item.Title.ToLower().Equals("product") || item.Title.ToLower().Equals("content"))
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/content_notification.png", UriKind.Relative));
                }
                else if (item.Title.ToLower().Equals("collaboration"))
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/collaboration_notification.png", UriKind.Relative));
                }
                else if (item.Title.ToLower().Equals("blog"))
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/blog_notification.png", UriKind.Relative));
                }
                else
                {
                    ImgItem.Source = new BitmapImage(new Uri("/GarlaVik;component/resources/images/update_notification.png", UriKind.Relative));
                }
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: UpdateItemIcon() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }


        private void Instance_OnLogout(object sender, EventArgs e)
        {
            try
            {
                // Only the logout subscription and the three ClickableArea handlers are removed;
                // the XAML key handler and the MarkRead subscription stay attached.
                LoginVM.Instance.OnLogout -= Instance_OnLogout;
                ClickableArea.MouseUp -= OnItemClick;
                ClickableArea.StylusDown -= ClickableArea_StylusDown;
                ClickableArea.StylusUp -= ClickableArea_StylusUp;
            }
            catch (Exception ex)
            {
                HandleException.ExceptionLogging(Config.LogFile, "NofiticationItem.xaml.cs :: Instance_OnLogout() " + ex.Message, ex.StackTrace, Config.WriteLog);
            }
        }

        /// <summary>
        /// Detaches the load and unload handlers, then moves keyboard focus to the owning
        /// NotificationIcon's title label.
        /// </summary>
        private void OnUserControlUnloaded(object sender, RoutedEventArgs e)
        {
            //Detach the event handler for this control

            this.Loaded -= OnUserControlLoaded;
            this.Unloaded -= OnUserControlUnloaded;

            // The icon that holds this item's popup is found up the tree (logical parents, and
            // visual ones inside templates).
            DependencyObject objParent = this;
            // Walks up from this control using the logical parent, or the visual parent when there
            // is no logical one, stopping at the first NotificationIcon or at the root.
            while (objParent != null && !(objParent is NotificationIcon))
                objParent = LogicalTreeHelper.GetParent(objParent) ?? System.Windows.Media.VisualTreeHelper.GetParent(objParent);
            var objNotificationIcon = objParent as NotificationIcon;
            if (objNotificationIcon != null)
                Keyboard.Focus(objNotificationIcon.lblNotificationTitle);
            // Clears the saved cursor when the control leaves the tree.
            _objCursor = null;
        }

        private void txtTitle_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Runs only on the first size change. For example, a title measuring 32 high is fixed
            // at 16, and later size changes are not checked.
            if (txtTitle.ActualHeight > 16)
            {
                txtTitle.Height = 16;
            }
            txtTitle.SizeChanged -= txtTitle_SizeChanged;
        }

        /// <summary>
        /// Restyles the row as read only; it does not change the view model's Read flag or the
        /// attached handlers.
        /// </summary>
        private void NotificationPopUp_MarkRead(object sender, EventArgs e)
        {
            BrdrItem.Background = CommonUtil.ConvertColorToBrush(Application.Current.FindResource("ReadNotificationBg").ToString());
            ClickableArea.Cursor = Cursors.Arrow;
        }

        private void GrdItem_KeyUp(object sender, KeyEventArgs e)
        {
            // This handler is wired to KeyUp in XAML. Return and Space act as a
            // click unless NotificationManipulation is set, the same gate the stylus path uses;
            // mouse clicks are not gated.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                if (!NotificationItemsVM.Instance.NotificationManipulation)
                {
                    OnItemClick(null, null);
                }
            }
        }

        /// <summary>
        /// Wired in the constructor; Escape only clears NotificationPopUpIsOpen and leaves
        /// NotificationPopUpVisibility as it is, unlike a click.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The open popup's IsOpen is bound to this flag.
                NotificationItemsVM.Instance.NotificationPopUpIsOpen = false;
            }
        }

        /// <summary>
        /// If the assignment viewer is visible, both viewer flags are cleared and the assignment
        /// count refreshed; the second test then sees false, so only one count refresh runs per
        /// call. If only the assessment viewer is visible, its count is refreshed instead.
        /// </summary>
        private void UpdateCounter()
        {
            if (AssignmentsVM.Instance.AssignmentViewerVisible)
            {
                AssignmentsVM.Instance.AssignmentViewerVisible = false;
                AssessmentManager.Instance.AssessmentViewerVisible = false;
                AssignmentsVM.Instance.GetCount();
            }
            if (AssessmentManager.Instance.AssessmentViewerVisible)
            {
                AssessmentManager.Instance.AssessmentViewerVisible = false;
                AssignmentsVM.Instance.AssignmentViewerVisible = false;
                AssessmentManager.Instance.GetCount();
            }
        }

        /// <summary>
        /// Empty handler; key presses on the date grid do nothing here.
        /// </summary>
        private void GrdDate_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
