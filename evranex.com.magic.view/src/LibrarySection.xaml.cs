/*
 * Lays out a grid of product thumbnails and runs the library screen's filter, sort and search
 * controls. UpdateShelfHeight widens thumbnails so whole ones fill each row and caps the wrap
 * panel at the needed number of rows. The scroll handler turns the scroll offset into a product
 * index range for the products view model. Open and close animations for the filter panel share
 * two busy flags, which a 100 ms dispatcher timer clears after each animation ends. Static events
 * of other views are subscribed in the constructor and Loaded and unsubscribed again in Unloaded,
 * while this control's own static events let other views close popups or react.
 */
namespace evranex.com.magic.view {
    using com.magic.config;
    using com.magic.converter;
    using evranex.com.magic.enums;
    using evranex.com.magic.vm;
    using evranex.com.utils;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using WinForms = System.Windows.Forms;
    using System.Windows.Threading;
    using System.Linq;
    using evranex.Properties;




    /// <summary>
    /// Interaction logic for LibrarySection.xaml
    /// </summary>
    public partial class LibrarySection : UserControl
    {
        /// <summary>
        /// The first three events are raised together by CloseOpenedPopUps, with null sender and
        /// args. Because they are static, a subscription is not tied to any one instance of this
        /// control.
        /// </summary>
        public static event EventHandler CloseProductMenuPopUp;
        public static event EventHandler CloseUserLogOutPopUp;
        public static event EventHandler CloseNotificationPopUp;
        /// <summary>
        /// Raised at the start of every UpdateShelfHeight call, before the panel check, so it fires
        /// even when no wrap panel has loaded.
        /// </summary>
        public static event EventHandler SetBookInfoBindings;
        public static event EventHandler SelectedFilters;
        /// <summary>
        /// Raised once, with null arguments, at the end of the first Loaded run.
        /// </summary>
        public static event EventHandler shelfload;
        /// <summary>
        /// Raised by GoBack before the search grid and library are shown again.
        /// </summary>
        public static event EventHandler HideFolder;
        /// <summary>
        /// Raised when the close-filter button loses keyboard focus while the filter is visible.
        /// </summary>
        public static event EventHandler moveToFilter;

        /// <summary>
        /// The opening and closing flags are set when the matching animation starts and are cleared
        /// together by dispatcherTimer_Tick. While either one is set, OpenFilterView and
        /// CloseFilterView return at once, so a toggle during an animation is dropped.
        /// </summary>
        public bool _isFilterOpening = false;
        bool _isFilterClosing = false;
        public bool _isFilteraccessed = false;

        /// <summary>
        /// Static and shared by all instances. Loaded, Unloaded and the sync reset event set it to
        /// 0. Filter items are bound only while the filter count is above it, so at 0 an empty
        /// filter list is not bound.
        /// </summary>
        private static int iFilterVM = 0;
        /// <summary>
        /// Taken from the MainViewModel DataContext in Loaded and used by the scroll handler.
        /// Unloaded sets it to null.
        /// </summary>
        ProductsViewModel _objProductsVM = null;
        /// <summary>
        /// Set when the wrap panel loads. UpdateShelfHeight does nothing to the layout until this
        /// is set.
        /// </summary>
        WrapPanel _objPanel = null;

        /// <summary>
        /// Thumbnails whose width is animated on each relayout. Each is added once on load and
        /// removed on unload when its product has left the list.
        /// </summary>
        List<ProductViewGrid> _objList = null;
        /// <summary>
        /// Written by UpdateShelfHeight. At 0 the scroll handler reports no range.
        /// </summary>
        int _iNoOfThumbnailsInEachRow = 0;
        /// <summary>
        /// These hold the clamped scroll offsets reached at the end of the last touch pan, and the
        /// next pan measures from them. Because they are static, every instance shares them.
        /// </summary>
        static double dVerticalOffSet = 0.0;
        static double dHorizontalOffSet = 0.0;
        /// <summary>
        /// These hold the latest offsets reached during a pan, and they become the stored start
        /// only when the manipulation completes.
        /// </summary>
        double dHeight = 0.0;
        double dWidth = 0.0;

        /// <summary>
        /// Registers the O, E and F access keys for the sort box, search box and filter toggle. The
        /// matching AccessKeyPressed handlers decide whether each key takes effect.
        /// </summary>
        public LibrarySection() {
            InitializeComponent();
            _objList = new List<ProductViewGrid>();

            AccessKeyManager.Register("O", CmbxSort);
            AccessKeyManager.Register("E", txtSearch);
            AccessKeyManager.Register("F", FilterToggleButton);

            new TeacherAndSAUserInfo();
            new view.LearnerLogoutPopup();
            // The handler for this queues focus to the back button whenever the control becomes
            // visible.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(LibraryControl_IsVisibleChanged);

            view.NotificationIcon.CloseOpenedPopUps += new EventHandler(OnCloseOpenedPopUps);
            TeacherAndSAHeaderPanel.CloseOpenedPopUps += new EventHandler(OnCloseOpenedPopUps);
            view.UcPrivacyPolicy.HidePrivacyPolicy += new EventHandler(UcPrivacyPolicy_HidePrivacyPolicy);
            LearnerHeaderPanel.CloseOpenedPopUps += new EventHandler(OnCloseOpenedPopUps);
            Filters.CloseOpenedPopUps += new EventHandler(OnCloseOpenedPopUps);

            ShelfView.CloseOpenedPopUps += new EventHandler(OnCloseOpenedPopUps);

            SyncVM.Instance.ResetFilterViewCount += Instance_ResetFilterViewCount;
            Product.DisplayFolder += Product_DisplayFolder; 
            Product.DisplayFolderNA += Product_DisplayFolderNA;
        }

        /// <summary>
        /// Shows search again when a folder cannot be displayed. Product_DisplayFolder below hides
        /// search while a folder is shown.
        /// </summary>
        void Product_DisplayFolderNA(object sender, EventArgs e) {
            SearchGrid.Visibility = Visibility.Visible;
        }

        private void Product_DisplayFolder(object sender, EventArgs e) {
            SearchGrid.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Moves focus to the back button only while it is visible and book info is not shown.
        /// </summary>
        private void UcPrivacyPolicy_HidePrivacyPolicy(object sender, EventArgs e) {
            if (ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility && !ComponentVisibilityManager.Instance.BookInfoVisibility)
            {
                Keyboard.Focus(BtnBack);
            }
        }

        void Instance_ResetFilterViewCount(Object sender, EventArgs e)
        {
            iFilterVM = 0;
        }

        /// <summary>
        /// Detaches itself first so the setup runs only once. Any exception ends setup silently,
        /// and the subscriptions after the failing step are then never made.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {
                iFilterVM = 0;
                Loaded -= UserControl_Loaded;

                // DataContext must be a MainViewModel, otherwise this cast throws and the catch
                // below ends setup.
                _objProductsVM = ((MainViewModel) DataContext).ProductsVM;

                BoolToVisibilityConverter containerConverter = new BoolToVisibilityConverter();
                containerConverter.Value_False = Visibility.Collapsed;

                DispatcherTimer objTimer = null;
             
                // A one-shot 100 ms timer binds the product grid and calls PrepareView and
                // LibraryLoaded after Loaded returns. The tick handler stops and detaches it.
                objTimer = new DispatcherTimer();
                objTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                objTimer.Tick += new EventHandler(TimerPrepareGridView_Tick);
                objTimer.Start();

                FilterToggleButton.Click += new RoutedEventHandler(FilterToggleButton_Click);
                FilterToggleButton.MouseEnter += new MouseEventHandler(FilterToggleButton_MouseEnter);
                FilterToggleButton.MouseLeave += new MouseEventHandler(FilterToggleButton_MouseLeave);

                Filters.BindScrollableFilterItemsToView += new EventHandler(setScrollableFilterItemBindingToView);
                // Stored in a static member, so all ProductViewGrid instances refer to this
                // control's scroll viewer.
                ProductViewGrid.ParentScrollContainer = GridScrollViewer;
                MainViewModel.Instance.BaseUserManager.ProductsAdded += new EventHandler(BaseUserManager_ProductsAdded);
                ProductsViewModel.Instance.UpdateLibraryHeight += new EventHandler(Instance_TitleAuthorVisibilityChanged);
                
                // One converter, mapping true to Visible and false to Collapsed, is shared by the
                // close-filter, filter-button border, clear-all and search-cancel bindings.
                BoolToVisibilityConverter objBoolToVisibilityConverter = new BoolToVisibilityConverter();
                objBoolToVisibilityConverter.Value_True = Visibility.Visible;
                objBoolToVisibilityConverter.Value_False = Visibility.Collapsed;

                // fn. to show and hide close filter button
                BtnCloseFilterView.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("FilterCloseBtnVisibility", objBoolToVisibilityConverter, FiltersViewModel.Instance));
                BrdrFilterButton.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("FilterCloseBtnVisibility", objBoolToVisibilityConverter, FiltersViewModel.Instance));
                GridScrollableFilterClearAll.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ClearAllVisibility", objBoolToVisibilityConverter, FiltersViewModel.Instance));
                BtnFilterButton.DataContext = MainViewModel.Instance.FiltersVM;

                // sorting event 
                BaseUserVM.SetSelectedSortText += new EventHandler(SortingVM_SetSelectedSortText);
                SortingVM.RepopulateSortView += new EventHandler(SortingVM_RepopulateSortView);

                // set show search and cancel button visibility

                BtnSearchCancel.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("SearchCancelVisibility", objBoolToVisibilityConverter, ProductsViewModel.Instance));

                ShelfView.ShowSearch += new EventHandler(ShowSearch);
                ShelfView.HideSearch += new EventHandler(HideSearch);
                ProductsViewModel.Instance.ProductOptionalUpdate += new EventHandler(Instance_ProductOptionalUpdate);
                ProductsViewModel.Instance.ProductForceUpdate += new EventHandler(Instance_ProductForceUpdate);
                // The event is copied to a local before the null check so the same delegate list
                // is both tested and invoked.
                var shelfLoadedHandler = shelfload;
                if (shelfLoadedHandler != null)
                    shelfLoadedHandler(null, null);
            }
            catch (Exception) {
            }
        }

        void NotificationIcon_CloseNotificationpopup(object sender, EventArgs e) {
           
        }

        /// <summary>
        /// The sender must be a ProductViewModel, otherwise the cast throws.
        /// </summary>
        void Instance_ProductOptionalUpdate(object sender, EventArgs e)
        {
            ProductViewModel product = (ProductViewModel) sender;

            OptionalUpdate(product);
        }

        void Instance_ProductForceUpdate(object sender, EventArgs e)
        {
            ProductViewModel product = (ProductViewModel) sender;

            ForceUpdate(product);
        }

        /// <summary>
        /// Yes upgrades the product only when the network is available, and otherwise shows an
        /// unavailable message. No opens the product without updating it. The Yes and No captions
        /// are replaced through MessageBoxManager only around this single ShowMessage call, and
        /// they are unregistered as soon as it returns.
        /// </summary>
        void OptionalUpdate(ProductViewModel product)
        {
            Action yesAction = () =>
            {
                if (Network.IsAvailable)
                {
                    product.UpgradeProduct.Execute(null);
                }
                else
                {
                    CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);

                    product = null;

                    return;
                }

            };

            Action noAction = () =>
            {
                product.SelectProduct.Execute(null);

            };

            WinForms.MessageBoxManager.Yes = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
            WinForms.MessageBoxManager.No = evranex.Properties.Resources.NOT_NOW_CONTENT_TEXT;
            WinForms.MessageBoxManager.Register();

            CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.YesNo, yesAction, noAction);

            WinForms.MessageBoxManager.Unregister();
        }

        /// <summary>
        /// OK pings the network and opens the product only if the ping succeeds. Cancel passes a
        /// null action, so no callback is given for it. Only the OK caption is replaced, and it is
        /// registered just around this prompt, which uses the same message text as the optional
        /// update.
        /// </summary>
        void ForceUpdate(ProductViewModel product)
        {
            Action okAction = () =>
                {
                    bool pingStatus = MainViewModel.Instance.PingNetwork();

                    if (!pingStatus)
                    {
                        CommonUtil.ShowMessage(evranex.Properties.Resources.INTERNET_UNAVAILABLE);

                        product = null;

                        return;
                    }

                    product.SelectProduct.Execute(null);
                };

            WinForms.MessageBoxManager.OK = evranex.Properties.Resources.UPDATE_CONTENT_TEXT;
            WinForms.MessageBoxManager.Register();

            CommonUtil.ShowMessage(evranex.Properties.Resources.OPTIONAL_UPDATE_CONTENT_MSG, MessageBoxButton.OKCancel, okAction, null);

            WinForms.MessageBoxManager.Unregister();
        }


        private void ShowSearch(Object sender, EventArgs e) {
            SearchGrid.Visibility = Visibility.Visible;
        }

        private void HideSearch(Object sender, EventArgs e) {
            SearchGrid.Visibility = Visibility.Collapsed;
        }
          
        /// <summary>
        /// Binds the control's items to Items on the sort manager. The as cast yields null when
        /// SortManager is not a SortingVM.
        /// </summary>
        private void setBindingToSortView(ItemsControl objElement) {
            SortingVM objSortingVM = MainViewModel.Instance.SortManager as SortingVM;
            Binding objBinding = CommonUtil.GetBinding("Items", objSortingVM, PropertyType.NotifyAndOneWay);
            objElement.SetBinding(ItemsControl.ItemsSourceProperty, objBinding);
        }

        private void SortingVM_RepopulateSortView(object sender, EventArgs e) {
            setBindingToSortView(CmbxSort);
        }

        /// <summary>
        /// Puts the index of the first item with Selected set into the combo box. For example,
        /// items [false, true, false] give 1. With no selected item, the loop leaves i equal to
        /// Count.
        /// </summary>
        private void SortingVM_SetSelectedSortText(object sender, EventArgs e) {
            SortItemVM objSortItemVM = SortingVM.Instance.Items.Find(p => p.Selected == true);
            int i = 0;
            for (; i < SortingVM.Instance.Items.Count;i++ ) {
                if (SortingVM.Instance.Items[i].Selected) {
                    break;
                }
            }
            CmbxSort.SelectedIndex = i;
        }

        
        /// <summary>
        /// One-shot tick: the timer is stopped and detached first. The product binding is made
        /// before PrepareView and LibraryLoaded run, so the grid is bound before the view is
        /// prepared.
        /// </summary>
        private void TimerPrepareGridView_Tick(object sender, EventArgs e) {
            DispatcherTimer objTimer = ((DispatcherTimer) sender);
            objTimer.Stop();
            objTimer.Tick -= new EventHandler(TimerPrepareGridView_Tick);
            setBindingToView(GridViewItemsControl);

            MainViewModel.Instance.BaseUserManager.PrepareView();
            MainViewModel.Instance.BaseUserManager.LibraryLoaded();
        }


        /// <summary>
        /// Returns without binding while the filter count is not above iFilterVM. For example, with
        /// iFilterVM at 0 and no filters, nothing is bound.
        /// </summary>
        private void setScrollableFilterItemBindingToView(object sender, EventArgs e) {
            if (MainViewModel.Instance.FiltersVM.Filters.Count <= iFilterVM) {
                return;
            }

            FiltersViewModel objFilterVM = MainViewModel.Instance.FiltersVM;
            Binding objBinding = CommonUtil.GetBinding("Filters", objFilterVM, PropertyType.NotifyAndOneWay);
            ScrollableFilterItemsControl.SetBinding(ItemsControl.ItemsSourceProperty, objBinding);
        }

        private void setBindingToView(ItemsControl objElement) {
            ProductsViewModel objProductsVM = MainViewModel.Instance.ProductsVM;
            Binding objBinding = CommonUtil.GetBinding("Products", objProductsVM, PropertyType.NotifyAndOneWay);
            objElement.SetBinding(ItemsControl.ItemsSourceProperty, objBinding);
        }

        /// <summary>
        /// The new offset is the stored start offset minus the cumulative finger movement, so
        /// content follows the finger. For example, a start of 100 and a 40 px swipe right give 60.
        /// FilterManipulation stays true until the pan completes.
        /// </summary>
        private void FilterScrollViewer_ManipulationDelta(object sender, ManipulationDeltaEventArgs e) {
            dWidth = dHorizontalOffSet - e.CumulativeManipulation.Translation.X;
            FilterScrollViewer.ScrollToHorizontalOffset(dWidth);
            FiltersViewModel.Instance.FilterManipulation = true;
        }

        /// <summary>
        /// Commits the last offset, clamped to the scrollable range. For example, with an extent of
        /// 900 and a viewport of 600, an offset of 350 is stored as 300 and -20 is stored as 0.
        /// </summary>
        private void FilterScrollViewer_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e) {

            dHorizontalOffSet = dWidth;
            if (dHorizontalOffSet < 0) {
                dHorizontalOffSet = 0;
            }
            else if (dHorizontalOffSet > FilterScrollViewer.ExtentWidth - FilterScrollViewer.ViewportWidth) {
                dHorizontalOffSet = FilterScrollViewer.ExtentWidth - FilterScrollViewer.ViewportWidth;
            }
            FiltersViewModel.Instance.FilterManipulation = false;
        }

        /// <summary>
        /// The choice follows FilterViewVisibility. During a close that value is still true, so a
        /// click then calls CloseFilterView, which the busy flag drops.
        /// </summary>
        private void FilterToggleButton_Click(object sender, EventArgs e) {
            if (FiltersViewModel.Instance.FilterViewVisibility) {
                CloseFilterView();
            }
            else {
                OpenFilterView();
            }
        }

        /// <summary>
        /// The visibility flags are set before the animation so the panel is shown while it widens
        /// from 0 to 280 over 200 ms. The filter panel and the button grid run the same animation
        /// object, and its Completed handler starts the timer that clears the busy flag.
        /// </summary>
        private void OpenFilterView() {
            if (_isFilterOpening || _isFilterClosing) {
                return;
            }
            _isFilterOpening = true;

            FiltersViewModel.Instance.FilterCloseBtnVisibility = true;
            FiltersViewModel.Instance.FilterViewVisibility = true;

            DoubleAnimation objAnimation = new DoubleAnimation(0, 280, TimeSpan.FromMilliseconds(200));
            objAnimation.Completed += new EventHandler(FilterViewOpened);
            this.Filters.BeginAnimation(WidthProperty, objAnimation);
            GrdFilterButton.BeginAnimation(WidthProperty, objAnimation);
            BtnCloseFilterView.Focusable = true;
        }

        /// <summary>
        /// The filter panel shrinks to 0 while the button grid goes to 110, both from their current
        /// widths. Only the button grid animation's Completed handler ends the close. Focus moves
        /// to the toggle before the close button becomes unfocusable, so focus does not stay on a
        /// button that is being hidden.
        /// </summary>
        private void CloseFilterView() {
            if (_isFilterClosing || _isFilterOpening) {
                return;
            }
            _isFilterClosing = true;
            DoubleAnimation objAnimation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(200));
            this.Filters.BeginAnimation(WidthProperty, objAnimation);

            FiltersViewModel.Instance.FilterCloseBtnVisibility = false;

            objAnimation = new DoubleAnimation(110, TimeSpan.FromMilliseconds(200));
            objAnimation.Completed += new EventHandler(FilterViewClosed);
            GrdFilterButton.BeginAnimation(WidthProperty, objAnimation);
            Keyboard.Focus(FilterToggleButton);
                BtnCloseFilterView.Focusable = false;         
        }

        /// <summary>
        /// Forces a collection, then waits 100 ms on a timer before clearing the busy flags and
        /// recomputing the layout.
        /// </summary>
        private void FilterViewOpened(object sender, EventArgs e) {
            GC.Collect();
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dispatcherTimer.Start();
            
        }

        /// <summary>
        /// FilterViewVisibility becomes false only here, after the width animation ends, and not
        /// when the close begins.
        /// </summary>
        private void FilterViewClosed(object sender, EventArgs e) {
            GC.Collect();
            FiltersViewModel.Instance.FilterViewVisibility = false;
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Stops and detaches the one-shot timer, then clears both flags so the next open or close
        /// is accepted, and recomputes the thumbnail layout.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e) {
            DispatcherTimer objTimer = ((DispatcherTimer) sender);
            objTimer.Stop();
            objTimer.Tick -= new EventHandler(dispatcherTimer_Tick);
            _isFilterOpening = false;
            _isFilterClosing = false;
            UpdateShelfHeight();
        }

        private void BtnCloseFilterView_Click(object sender, RoutedEventArgs e) {
            CloseFilterView();
        }

        /// <summary>
        /// The toggle's checked state follows the mouse: entering checks it, and leaving or closing
        /// the popup unchecks it.
        /// </summary>
        private void FilterPopUp_Closed(object sender, EventArgs e) {
            FilterToggleButton.IsChecked = false;
        }

        private void FilterToggleButton_MouseEnter(object sender, MouseEventArgs e) {
            FilterToggleButton.IsChecked = true;
        }
        private void FilterToggleButton_MouseLeave(object sender, MouseEventArgs e) {
            FilterToggleButton.IsChecked = false;
        }

        /// <summary>
        /// Saves the panel that UpdateShelfHeight measures and whose height it caps.
        /// </summary>
        private void WrapPanel_Loaded(object sender, RoutedEventArgs e) {
            _objPanel = (WrapPanel) sender;
        }

        private void Instance_TitleAuthorVisibilityChanged(object sender, EventArgs e) {
            UpdateShelfHeight();
        }

        private void BaseUserManager_ProductsAdded(object sender, EventArgs e) {
            UpdateShelfHeight();
        }

        /// <summary>
        /// Worked example with a 1130 px panel: the usable width is 1100, 1100/200 = 5.5 floors to
        /// 5 thumbnails, and the 100 px left over adds 20 to each, giving a width of 220.
        /// Round(1100/220) is 5 per row, so 23 products need ceil(23/5) = 5 rows.
        /// </summary>
        private void UpdateShelfHeight() {
            if (SetBookInfoBindings!=null)
            {
                SetBookInfoBindings(null, null);
            }
            

            if (_objPanel == null) {
                return;
            }

            // The width is reset to the 200 base on every call, so widening from an earlier call
            // is not added on top. Without the reset, 220 would become the base next time.
            ProductViewGrid.MIN_WIDTH = 200;
            // A 30 px strip of the panel width is kept out of the thumbnail calculation.
            double dVacantWidth = (_objPanel.ActualWidth - 30);

            double flAvgItemWidth = dVacantWidth / ProductViewGrid.MIN_WIDTH;

            int iTotalCount = Convert.ToInt32(Math.Floor(flAvgItemWidth));

            _iNoOfThumbnailsInEachRow = iTotalCount;
            double dTotalGridWidth = iTotalCount * ProductViewGrid.MIN_WIDTH;
            // find empty width
            double dWidthError = dVacantWidth - dTotalGridWidth;

            // find each box width margin; with no whole thumbnail in the row the width stays 200
            double dWidthMargin = iTotalCount > 0 ? dWidthError / iTotalCount : 0;
            ProductViewGrid.MIN_WIDTH = ProductViewGrid.MIN_WIDTH + dWidthMargin;

            // find num of boxes can be accomodated: the widened thumbnails fill the usable width
            // exactly, so the count is rounded rather than floored against the division's error
            iTotalCount = Convert.ToInt32(Math.Round((dVacantWidth / ProductViewGrid.MIN_WIDTH)));
            _iNoOfThumbnailsInEachRow = iTotalCount;

            // Round gives 0 only for a usable width of 100 or less. For example, 70/200 = 0.35
            // gives 0, while 150/200 = 0.75 gives 1. The 1 set here is used only for the row
            // count, while the per-row field keeps 0 and so switches off scroll range reporting.
            if (iTotalCount.Equals(0)) {
                iTotalCount = 1;
            }
            
            // The product count is cast to double so the division keeps its fraction for Ceiling.
            // For example, 23/5 = 4.6 becomes 5 rows, where integer division would give 4.
            int iRows = Convert.ToInt32(Math.Ceiling(MainViewModel.Instance.ProductsVM.Products.Count / (double) iTotalCount));

            double dProductHeight = ProductViewGrid.HEIGHT;
            if (ProductsViewModel.Instance.TitleAuthorVisibility) {
                dProductHeight = ProductViewGrid.HEIGHT + ProductViewGrid.TITLE_AUTHOR_HEIGHT;
            }

            // Each row takes the thumbnail height, plus the title and author height when those are
            // shown, plus 15 of spacing. The panel is capped at exactly that many rows.
            _objPanel.MaxHeight = (iRows * (dProductHeight + 15));

            AnimateThumbnailShuffling();
        }

        /// <summary>
        /// Each tracked thumbnail is animated from its current width to the new common width over
        /// 200 ms.
        /// </summary>
        private void AnimateThumbnailShuffling() {
            if (_objList != null) {
                foreach (ProductViewGrid objCurrentChild in _objList) {
                    DoubleAnimation objAnimation = new DoubleAnimation(ProductViewGrid.MIN_WIDTH, TimeSpan.FromMilliseconds(200));
                    objCurrentChild.BeginAnimation(WidthProperty, objAnimation);
                }
            }
        }

        /// <summary>
        /// The child header text is shown only when the main grid is at least 1050 wide.
        /// </summary>
        private void DecideChildHeaderTextVisibility() {
            if (MainGridLibrary.ActualWidth < 1050) {
                TxtChHeader.Visibility = Visibility.Collapsed;
            }
            else {
                TxtChHeader.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// This null check also means SetBookInfoBindings is not raised on a resize before the
        /// panel loads.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e) {
            DecideChildHeaderTextVisibility();
            if (_objPanel != null) {
                UpdateShelfHeight();
            }
        }

        /// <summary>
        /// The Loaded handler is detached after the first add, so loading the same element again
        /// does not add it to the list twice.
        /// </summary>
        private void ProductViewGrid_Loaded(object sender, RoutedEventArgs e) {
            ProductViewGrid objCurrent = (ProductViewGrid) sender;
            objCurrent.Loaded -= new RoutedEventHandler(ProductViewGrid_Loaded);
            _objList.Add(objCurrent);
        }

        /// <summary>
        /// Worked example with a row height of 300, 5 thumbnails per row, an offset of 3000 and a
        /// viewport of 900. The start is floor(3000/300 - 6) * 5 - 5 = 15. The end is ceil(900/300
        /// + 6) * 5 + 15 = 60. Near the top the start is negative and is raised to 0.
        /// </summary>
        private void GridScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e) {
            if (e.VerticalChange != 0 && _iNoOfThumbnailsInEachRow != 0) {
                double dProductHeight = ProductViewGrid.HEIGHT;
                if (ProductsViewModel.Instance.TitleAuthorVisibility) {
                    dProductHeight = ProductViewGrid.HEIGHT + ProductViewGrid.TITLE_AUTHOR_HEIGHT;
                }
                int iThumbnailHeight = 0;
                if (_objProductsVM.TitleAuthorVisibility)
                {
                    iThumbnailHeight = Convert.ToInt32(dProductHeight);
                }
                else {
                    iThumbnailHeight = Convert.ToInt32(dProductHeight);
                }
                // Goes back six rows and one more row's worth of items from the first visible row,
                // and the end adds six rows beyond the viewport. This gives the view model a range
                // wider than what is visible.
                int startIndex = (((int) Math.Floor(((Convert.ToInt32(e.VerticalOffset)) / (decimal) iThumbnailHeight) - 6)) * _iNoOfThumbnailsInEachRow) - _iNoOfThumbnailsInEachRow;
                startIndex = startIndex < 0 ? 0 : startIndex;
                int endIndex = ((int) (Math.Ceiling((Convert.ToInt32(e.ViewportHeight) / (decimal) iThumbnailHeight) + 6) * _iNoOfThumbnailsInEachRow)) + startIndex;
                _objProductsVM.ScrollProducts(startIndex, endIndex);
            }
        }

        /// <summary>
        /// A thumbnail is dropped from tracking only when its product is no longer in Products. A
        /// thumbnail unloaded while its product remains keeps its handlers and list entry. Any
        /// exception here is swallowed, for example when DataContext is not a ProductViewModel.
        /// </summary>
        private void OnProductViewGridUnload(object sender, RoutedEventArgs e) {
            try {
                ProductViewGrid objCurrent = (ProductViewGrid) sender;
                int index = ProductsViewModel.Instance.Products.IndexOf((((ProductViewModel) objCurrent.DataContext)));

                if (index == -1) {
                    objCurrent.Loaded -= new RoutedEventHandler(ProductViewGrid_Loaded);
                    objCurrent.Unloaded -= new RoutedEventHandler(OnProductViewGridUnload);
                    if (_objList != null) {
                        _objList.Remove(objCurrent);
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Unsubscribes from every static and singleton event this control joined. Those publishers
        /// hold a reference to each handler, so without this they would keep the control alive and
        /// keep calling into it after it leaves the tree. It then clears bindings, DataContext,
        /// fields and resources.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e) {
                iFilterVM = 0;
            Filters.CloseOpenedPopUps -= new EventHandler(OnCloseOpenedPopUps);
            view.NotificationIcon.CloseOpenedPopUps -= new EventHandler(OnCloseOpenedPopUps);
            TeacherAndSAHeaderPanel.CloseOpenedPopUps -= new EventHandler(OnCloseOpenedPopUps);
            view.UcPrivacyPolicy.HidePrivacyPolicy -= new EventHandler(UcPrivacyPolicy_HidePrivacyPolicy);
            LearnerHeaderPanel.CloseOpenedPopUps -= new EventHandler(OnCloseOpenedPopUps);
            ShelfView.CloseOpenedPopUps -= new EventHandler(OnCloseOpenedPopUps);
            SyncVM.Instance.ResetFilterViewCount -= Instance_ResetFilterViewCount;
            ProductsViewModel.Instance.UpdateLibraryHeight -= new EventHandler(Instance_TitleAuthorVisibilityChanged);
            Filters.BindScrollableFilterItemsToView -= new EventHandler(setScrollableFilterItemBindingToView);
            BaseUserVM.SetSelectedSortText -= new EventHandler(SortingVM_SetSelectedSortText);
            SortingVM.RepopulateSortView -= new EventHandler(SortingVM_RepopulateSortView);
            ShelfView.ShowSearch -= new EventHandler(ShowSearch);
            ShelfView.HideSearch -= new EventHandler(HideSearch);
              

            this.Loaded -= new RoutedEventHandler(UserControl_Loaded);
            this.SizeChanged -= new SizeChangedEventHandler(OnSizeChanged);
            this.Unloaded -= new RoutedEventHandler(UserControl_Unloaded);


            ProductsViewModel.Instance.ProductOptionalUpdate -= new EventHandler(Instance_ProductOptionalUpdate);
            ProductsViewModel.Instance.ProductForceUpdate -= new EventHandler(Instance_ProductForceUpdate);

            FilterToggleButton.Click -= new RoutedEventHandler(FilterToggleButton_Click);
            FilterToggleButton.MouseEnter -= new MouseEventHandler(FilterToggleButton_MouseEnter);
            FilterToggleButton.MouseLeave -= new MouseEventHandler(FilterToggleButton_MouseLeave); 

            Product.DisplayFolder -= Product_DisplayFolder;
            Product.DisplayFolderNA -= Product_DisplayFolderNA;
            GridScrollViewer.ScrollChanged -= GridScrollViewer_ScrollChanged;
             MainViewModel.Instance.BaseUserManager.ProductsAdded -= BaseUserManager_ProductsAdded;
             
             BindingOperations.ClearAllBindings(LblNoContent);
             BindingOperations.ClearAllBindings(GridScrollViewer);
             BindingOperations.ClearAllBindings(FilterToggleButton);
             BindingOperations.ClearAllBindings(GridViewItemsControl);
             DataContext = null;
            _objProductsVM = null;
            _objPanel = null;
            _objList = null;
            Resources.Clear();
        }

        /// <summary>
        /// Detaches the handlers from the panel itself. _objPanel is cleared only in
        /// UserControl_Unloaded.
        /// </summary>
        private void WrapPanel_Unloaded(object sender, RoutedEventArgs e) {
            WrapPanel objCurrent = (WrapPanel) sender;
            objCurrent.Loaded -= new RoutedEventHandler(WrapPanel_Loaded);
            objCurrent.Unloaded -= new RoutedEventHandler(WrapPanel_Unloaded);
        }

        /// <summary>
        /// Each close event is raised only if it has subscribers. An exception from any subscriber
        /// is swallowed, but it skips the events after it.
        /// </summary>
        private void CloseOpenedPopUps() {
            try {
                if (CloseProductMenuPopUp != null) {
                    CloseProductMenuPopUp(null, null);
                }
                if (CloseUserLogOutPopUp != null) {
                    CloseUserLogOutPopUp(null, null);
                }
                if (CloseNotificationPopUp != null) {
                    CloseNotificationPopUp(null, null);
                }


            }
            catch {
            }
        }

        private void OnCloseOpenedPopUps(object sender, EventArgs e) {
            CloseOpenedPopUps();
        }

        /// <summary>
        /// Runs only when the control becomes visible. Focus is queued at ContextIdle so it happens
        /// after the dispatcher's pending higher-priority work, such as layout.
        /// </summary>
        private void LibraryControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    if (ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility)
                    {
                        Keyboard.Focus(BtnBack);
                    }
                }));
            }
        }

        /// <summary>
        /// Translations are measured relative to this whole control. Starting a pan on the grid
        /// also closes any open popups.
        /// </summary>
        private void GridScrollViewer_ManipulationStarting(object sender, ManipulationStartingEventArgs e) {
            e.ManipulationContainer = this;
            CloseOpenedPopUps();
        }

        /// <summary>
        /// The scroll follows the same start-minus-movement rule as the filter pan.
        /// ProductsManipulation turns true only once the cumulative movement reaches 10 on either
        /// axis. For example, (4, -7) leaves it false and (3, -12) sets it.
        /// </summary>
        private void GridScrollViewer_ManipulationDelta(object sender, ManipulationDeltaEventArgs e) {
            dHeight = dVerticalOffSet - e.CumulativeManipulation.Translation.Y;
            GridScrollViewer.ScrollToVerticalOffset(dHeight);
            double dXDeltaManipulation = e.CumulativeManipulation.Translation.X < 0 ? (e.CumulativeManipulation.Translation.X * (-1)) : e.CumulativeManipulation.Translation.X;
            double dYDeltaManipulation = e.CumulativeManipulation.Translation.Y < 0 ? (e.CumulativeManipulation.Translation.Y * (-1)) : e.CumulativeManipulation.Translation.Y;
            if (dXDeltaManipulation < 10 && dYDeltaManipulation < 10) {
                ProductsViewModel.Instance.ProductsManipulation = false;
                return;
            }
            ProductsViewModel.Instance.ProductsManipulation = true;
        }

        /// <summary>
        /// Stores the clamped offset as the next pan's start. A zero-interval timer then clears
        /// ProductsManipulation on a later dispatcher pass, so handlers that run in between still
        /// see it true.
        /// </summary>
        private void GridScrollViewer_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e) {
            dVerticalOffSet = dHeight;
            if (dVerticalOffSet < 0) {
                dVerticalOffSet = 0;
            }
            else if (dVerticalOffSet > GridScrollViewer.ExtentHeight - GridScrollViewer.ViewportHeight) {
                dVerticalOffSet = GridScrollViewer.ExtentHeight - GridScrollViewer.ViewportHeight;
            }

            DispatcherTimer objTimer = new DispatcherTimer();
            objTimer.Tick += new EventHandler(OnManipulationCompleted);
            objTimer.Interval = new TimeSpan(0, 0, 0);
            objTimer.Start();
        }

        /// <summary>
        /// One-shot: the timer is stopped and detached before the flag is cleared.
        /// </summary>
        private void OnManipulationCompleted(object sender, EventArgs e) {
            DispatcherTimer objTimer = sender as DispatcherTimer;
            objTimer.Stop();
            objTimer.Tick -= OnManipulationCompleted;
            ProductsViewModel.Instance.ProductsManipulation = false;
        }

        /// <summary>
        /// As with the grid, translations are relative to this control, and a pan on the filter
        /// strip closes open popups.
        /// </summary>
        private void FilterScrollViewer_ManipulationStarting(object sender, ManipulationStartingEventArgs e) {
            e.ManipulationContainer = this;
            CloseOpenedPopUps();
        }

        /// <summary>
        /// Shows the message popup at once and runs the sort on a 10 ms timer. The popup property
        /// is therefore set before the sort command runs on a later dispatcher tick.
        /// </summary>
        private void CmbxSort_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                PopupViewModel.Instance.PopupMessage = evranex.Properties.Resources.THUMBNAILS_FETCHED_MSG; 
                PopupViewModel.Instance.DisplayMessagePopup = true;
                DispatcherTimer objTimer = new DispatcherTimer();
                objTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
                objTimer.Tick += new EventHandler(SortNow);
                objTimer.Start();
            }
            catch { 
            }
        }

        /// <summary>
        /// With no selected item, the popup shown by the selection handler is hidden and its
        /// message cleared. Otherwise the sort item's command runs and the popup is left as it was
        /// set.
        /// </summary>
        private void SortNow(object sender, EventArgs e) {
            DispatcherTimer objTimer = (DispatcherTimer) sender;
            objTimer.Stop();
            objTimer.Tick -= new EventHandler(SortNow);

            SortItemVM objSortItemVM = (SortItemVM) CmbxSort.SelectedItem;
            if (objSortItemVM != null) {
                objSortItemVM.ItemSelect.Execute(null);
            } else {
                PopupViewModel.Instance.DisplayMessagePopup = false;
                PopupViewModel.Instance.PopupMessage = string.Empty;
            }
        }

        /// <summary>
        /// Key.Return and Key.Enter share one value, so a single Enter press runs the search
        /// command and then refreshes the view from the search start point.
        /// </summary>
        private void txtSearch_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return || e.Key == Key.Enter) {
                txtSearch.IsReadOnly = false;
                ProductsViewModel.Instance.SearchClick.Execute(null);
                ProductsViewModel.Instance.UpdateView(ViewUpdateBeginPoint.CMND_SEARCH);
            }
        }

        /// <summary>
        /// A touch on the search box closes popups and then starts the on-screen keyboard process.
        /// </summary>
        private void txtSearch_TouchUp(object sender, TouchEventArgs e) {
            CloseOpenedPopUps();
            DisplayKeyBoard();

        }

        /// <summary>
        /// Starts the executable at the fixed path, asks its main window to close and releases the
        /// process handle. Any exception, such as a missing file, is swallowed.
        /// </summary>
        private void DisplayKeyBoard() {
            try {
                Process p = System.Diagnostics.Process.Start(@"C:\Program Files\Common Files\Microsoft Shared\ink\TabTip.exe");
                p.CloseMainWindow();
                p.Close();
            }
            catch { 
            }
        }

        /// <summary>
        /// The underline color comes from an application resource string converted to a brush.
        /// FindResource throws if the key is absent. The focused icon replaces the normal one, and
        /// LostFocus restores both.
        /// </summary>
        private void txtSearch_GotFocus(object sender, RoutedEventArgs e) {
            var converter = new System.Windows.Media.BrushConverter();
            BrdrUnderline.BorderBrush = (Brush)converter.ConvertFromString(Convert.ToString(Application.Current.FindResource("SeachUnderLineSelectedColor")));
            ImgSearchBtn.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("/GarlaVik;component/resources/images/search_icon_selected.png", System.UriKind.Relative));
        }

        private void txtSearch_LostFocus(object sender, RoutedEventArgs e) {
            var converter = new System.Windows.Media.BrushConverter();
            BrdrUnderline.BorderBrush = (Brush)converter.ConvertFromString(Convert.ToString(Application.Current.FindResource("SeachUnderLineColor")));
            ImgSearchBtn.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("/GarlaVik;component/resources/images/search_icon_normal.png", System.UriKind.Relative));
        }

        /// <summary>
        /// Focus returns to the search box before the cancel command runs.
        /// </summary>
        private void BtnSearchCancel_Click(object sender, RoutedEventArgs e) {
            txtSearch.Focus();
            ProductsViewModel.Instance.SearchCancel.Execute(null);
        }

        private void ImgSearchBtn_MouseUp(object sender, MouseButtonEventArgs e) {
            CloseOpenedPopUps();
            txtSearch.Focus();
        }

        private void Border_TouchUp(object sender, TouchEventArgs e)
        {
            CloseOpenedPopUps();
        }

        /// <summary>
        /// Enter or Space opens the drop-down. Shift+Tab is read from the live keyboard state
        /// rather than e.Key and sends focus back to the search box.
        /// </summary>
        private void CmbxSort_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return || e.Key == Key.Space) {
                CmbxSort.IsDropDownOpen = true;
            }
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) {
                if (Keyboard.IsKeyDown(Key.Tab)) {
                    Keyboard.Focus(txtSearch);
                }
            }

        }

        /// <summary>
        /// On Enter or Space, replaces the clear-all visibility binding made in Loaded with one
        /// using a new converter left at its default values.
        /// </summary>
        private void BtnFilterButton_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return || e.Key == Key.Space) {
                BoolToVisibilityConverter objBoolToVisibilityConverter = new BoolToVisibilityConverter();
                GridScrollableFilterClearAll.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ClearAllVisibility", objBoolToVisibilityConverter, FiltersViewModel.Instance));
            }          
        }

        private void BtnSearchCancel_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return || e.Key == Key.Space) {
                txtSearch.Focus();
                ProductsViewModel.Instance.SearchCancel.Execute(null);
            }
        }

        /// <summary>
        /// Alt+O focuses the sort box only when Alt is down, no popup is open, none of the listed
        /// screens or message popups is showing and Accessibility is on. In any other case the
        /// target is removed and the key is marked handled, so it does nothing.
        /// </summary>
        private void CmbxSort_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e) {
            if (e.Key == "O")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility
                        && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility
                        && !LanConfigurationInfoViewModel.Instance.Visibility
                        && !MultiLanguageViewModel.Instance.Visibility
                        && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility
                        && ComponentVisibilityManager.Instance.Accessibility
                        && !PopupViewModel.Instance.DisplayMessagePopup)
                    {
                        CloseOpenedPopUps();
                     
                        Keyboard.Focus(CmbxSort);
                    }
                    else
                    {
                        e.Target = null;
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Uses the same conditions as Alt+O, but when they hold it only names the search box as
        /// the target and leaves the key unhandled for the normal access key processing.
        /// </summary>
        private void txtSearch_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "E")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility
                        && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility
                        && !LanConfigurationInfoViewModel.Instance.Visibility
                        && !MultiLanguageViewModel.Instance.Visibility
                        && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility
                        && ComponentVisibilityManager.Instance.Accessibility
                        && !PopupViewModel.Instance.DisplayMessagePopup)
                    {
                        e.Target = txtSearch;
                    }
                    else
                    {
                        e.Target = null;
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Adds one more condition to the others: no sync may be in progress. When every condition
        /// holds, the toggle is named as the target and the key is marked handled.
        /// </summary>
        private void FilterToggleButton_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (e.Key == "F")
            {
                if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt) && PopupViewModel.Instance.IsPopupClosed())
                {
                    if (!ComponentVisibilityManager.Instance.BookInfoVisibility
                        && !ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility
                        && !LanConfigurationInfoViewModel.Instance.Visibility
                        && !MultiLanguageViewModel.Instance.Visibility
                        && !ComponentVisibilityManager.Instance.PrivacyPolicyViewVisibility
                        && ComponentVisibilityManager.Instance.Accessibility
                        && !SyncVM.Instance.SyncFlag
                        && !PopupViewModel.Instance.DisplayMessagePopup)
                    {
                        e.Target = FilterToggleButton;
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        e.Target = null;
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Target = null;
                    e.Handled = true;
                }
            }
        }

        private void GridScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void GridScrollViewer_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {

        }

        /// <summary>
        /// Focus leaving the close button moves on to the filter through moveToFilter, but only
        /// while the filter is visible.
        /// </summary>
        private void BtnCloseFilterView_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (ComponentVisibilityManager.Instance.FilterVisibility)
            {
                if (moveToFilter != null)
                {
                    moveToFilter(null, null);
                }
            }
        }

        private void BtnFilterButton_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// Enter or Space on the close button closes the filter the same way a click does,
        /// including the busy-flag check.
        /// </summary>
        private void BtnCloseFilterView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space) {
                CloseFilterView();
            }
        }
        /// <summary>
        /// Enter or Space, a stylus lift and a click all run the same GoBack.
        /// </summary>
        private void BtnBack_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                GoBack();
            }
           
        }
        private void BtnBack_StylusUp(object sender, StylusEventArgs e)
        {
            GoBack();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            GoBack();
        }

        /// <summary>
        /// Reloads the library products, puts focus on the filter toggle and hides the back button.
        /// It then raises HideFolder and shows the search grid and the library again.
        /// </summary>
        private void GoBack()
        {
            ProductsViewModel.Instance.GetProductsOnBackToLibrary();
            Keyboard.Focus(FilterToggleButton);
            ComponentVisibilityManager.Instance.MyResourcesBackButtonVisibility = false;
            if (HideFolder != null)
            {
                HideFolder(null, null);
            }
            SearchGrid.Visibility = Visibility.Visible;
            ComponentVisibilityManager.Instance.LibraryVisibility = true;
        }
    }
}
