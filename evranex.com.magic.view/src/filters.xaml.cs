/*
 * Hosts the filter list. The filters view model asks it to populate or dispose, and it binds the
 * filter items control once per load, then announces this through static events. Touch
 * manipulation on the filter section scrolls the scroll viewer by hand. Starting records the
 * offset, each delta scrolls to that offset minus the cumulative drag, and completion clamps the
 * result and clears the view model's manipulation flag on a later dispatcher tick. A title/author
 * toggle mirrors and flips a products view model setting.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using evranex.com.magic.converter;
using evranex.com.utils;
using evranex.com.magic.vm;
using evranex.com.magic.config;
using evranex.com.magic.enums;
using System.Collections.Generic;

namespace evranex.com.magic.view
{
    public partial class Filters : UserControl
    {
        #region Members

        /// <summary>
        /// Set once the items control is bound; it blocks rebinding in setBindingToView until
        /// DisposeView clears it.
        /// </summary>
        bool _bLoaded;
        List<Filter> _lstChildFilter;

        #endregion

        #region PublicEvents

        /// <summary>
        /// Static, so handlers attach to the class, not an instance, and stay attached until
        /// removed. The first two are raised after the filter binding is made, CloseOpenedPopUps
        /// when a touch gesture starts and Dispose when the view is disposed.
        /// </summary>
        public static event EventHandler BindScrollableFilterItemsToView;
        public static event EventHandler BindFilterItemsToView;
        public static event EventHandler CloseOpenedPopUps;
        public static event EventHandler Dispose;
        
        #endregion

        #region Constructor

        public Filters()
        {
            InitializeComponent();
            init();
        }

        #endregion

        #region Methods

        private void init()
        {
            _lstChildFilter = new List<Filter>();
            // The view model drives populating and disposing through these; they are removed in
            // DisposeView (unless a sync is flagged) and on unload.
            FiltersViewModel.Instance.DisposeFilterView += new EventHandler(DisposeView);
            FiltersViewModel.Instance.PopulateFilterView += new EventHandler(PopulateView);
            BoolToVisibilityConverter objBoolToVisibilityConverter = new BoolToVisibilityConverter();
            objBoolToVisibilityConverter.Value_False = Visibility.Collapsed;
            objBoolToVisibilityConverter.Value_True = Visibility.Visible;
            // Shows the resources view while the manager's flag is true and collapses it, freeing
            // its layout space, while false.
            ResourcesView.SetBinding(UIElement.VisibilityProperty, CommonUtil.GetBinding("ResourceButtonVisbility", objBoolToVisibilityConverter, ComponentVisibilityManager.Instance,PropertyType.Binding));
            this.Width = 0;
        }

        #endregion

        #region EventHandling

        void PopulateView(object sender, EventArgs e)
        {
            if (ComponentVisibilityManager.Instance.FilterVisibility)
            {
                // Setting true then false leaves the flag false but passes it through true, so a
                // listener sees both values.
                FiltersViewModel.Instance.FilterViewVisibility = true;
                FiltersViewModel.Instance.FilterViewVisibility = false;
            }
            if (ProductsViewModel.Instance.TitleAuthorVisibility)
            {
                TbTitleAuthorVisibility.IsChecked = true;
            }
            else
            {
                // Checking first makes the move to unchecked a real transition, even when the
                // button was already unchecked.
                TbTitleAuthorVisibility.IsChecked = true;
                TbTitleAuthorVisibility.IsChecked = false;
            }
            // Each populate starts the list from the top.
            GrdScrollViewer.ScrollToTop();
            
            setBindingToView();
        }

        /// <summary>
        /// Tells Dispose subscribers first, then resets _bLoaded so the next populate binds again,
        /// and drops the items control's bindings.
        /// </summary>
        void DisposeView(object sender, EventArgs e)
        {
            if (Dispose != null)
                Dispose(this, new EventArgs());
            _bLoaded = false;
            BindingOperations.ClearAllBindings(IcFilter);
            // While a sync is flagged the subscriptions stay, so a later populate still reaches
            // this view.
            if (!SyncVM.Instance.SyncFlag)
            {
                FiltersViewModel.Instance.DisposeFilterView -= new EventHandler(DisposeView);
                FiltersViewModel.Instance.PopulateFilterView -= new EventHandler(PopulateView);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void setBindingToView()
        {
            // Binds only when there is at least one filter and the view is not already bound; an
            // empty list leaves the control unbound until the next populate.
            if (FiltersViewModel.Instance.Filters.Count() > 0 && _bLoaded==false)
            {
                FiltersViewModel objFiltersViewModel = MainViewModel.Instance.FiltersVM;
                Binding objBinding = CommonUtil.GetBinding("Filters", objFiltersViewModel,PropertyType.SyncInitViewModel);
                IcFilter.SetBinding(ItemsControl.ItemsSourceProperty, objBinding);
                LibrarySection.moveToFilter += new EventHandler(LibrarySection_moveToFilter);
                if (BindScrollableFilterItemsToView != null)
                    BindScrollableFilterItemsToView(this, new EventArgs());
                if (BindFilterItemsToView != null)
                    BindFilterItemsToView(this, new EventArgs());
                // Filter controls share this scroll viewer through a static property, so the most
                // recently bound view is the one they use.
                Filter.ParentScrollContainer = GrdScrollViewer;
                _bLoaded = true;
            }
        }

        void LibrarySection_moveToFilter(object sender, EventArgs e)
        {
            Keyboard.Focus(TbTitleAuthorVisibility);
        }
        #endregion

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            ProductsViewModel.Instance.TitleAuthorVisibility = !ProductsViewModel.Instance.TitleAuthorVisibility;
        }

        #region Manipulation

        /// <summary>
        /// Static, so all instances share it. It holds the scroll offset read when the gesture
        /// started, so a scroll by wheel, keyboard or ScrollToTop in between is kept. Deltas are
        /// cumulative from the gesture start: an offset of 120 and a 50 px downward drag give
        /// 120 - 50 = 70.
        /// </summary>
        static double dVerticalOffSet = 0;
        double dHeight;
        private void FilterSectionGroup_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // With this control as container, translations are measured in its coordinates;
            // marking the event handled stops it routing further.
            e.ManipulationContainer = this;
            e.Handled = true;
            dVerticalOffSet = GrdScrollViewer.VerticalOffset;
            // Open pop-ups are closed as a drag begins.
            CloseOpenedPopups();
        }

        void OnManipulationCompleted(Object sender, EventArgs e)
        {
            // Runs on the first tick of the timer made in
            // FilterSectionGroup_ManipulationCompleted; stopping it and detaching the handler make
            // it run once.
            DispatcherTimer objDispatcher = sender as DispatcherTimer;
            objDispatcher.Stop();
            objDispatcher.Tick -= new EventHandler(OnManipulationCompleted);
            FiltersViewModel.Instance.FilterManipulation = false;
        }

        private void FilterSectionGroup_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Clamps the last scrolled offset into the scrollable range: with extent 1000 and
            // viewport 400 the maximum is 600, so 700 becomes 600 and -30 becomes 0.
            dVerticalOffSet = dHeight;
            if (dVerticalOffSet < 0)
            {
                dVerticalOffSet = 0;
            }
            else if (dVerticalOffSet > (this.GrdScrollViewer.ExtentHeight - this.GrdScrollViewer.ViewportHeight))
            {
                dVerticalOffSet = (this.GrdScrollViewer.ExtentHeight - this.GrdScrollViewer.ViewportHeight);
            }
            // A zero-interval timer defers clearing FilterManipulation to a later dispatcher pass
            // instead of doing it inside the completed event.
            DispatcherTimer objDispatcher = new DispatcherTimer();
            objDispatcher.Tick += new EventHandler(OnManipulationCompleted);
            objDispatcher.Interval = new TimeSpan(0, 0, 0);
            objDispatcher.Start();
        }

        private void FilterSectionGroup_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            try
            {
                // Y grows downward, so dragging down lowers the offset and shows earlier items.
                this.dHeight = dVerticalOffSet - e.CumulativeManipulation.Translation.Y;
                GrdScrollViewer.ScrollToVerticalOffset(this.dHeight);
                FiltersViewModel.Instance.FilterManipulation = true;
            }
            catch { }
        }

        #endregion
        
        private void CloseOpenedPopups()
        {
            if (CloseOpenedPopUps != null)
                CloseOpenedPopUps(null, null);
        }

        private void TbTitleAuthorVisibility_MouseEnter(object sender, MouseEventArgs e)
        {
            // Keeps the screen-reader name in step with the tooltip: "hide" while checked, "show"
            // otherwise.
            if (TbTitleAuthorVisibility.IsChecked.GetValueOrDefault() && TbTitleAuthorVisibility.IsChecked.HasValue)
            {
                TbTitleAuthorVisibility.ToolTip = Properties.Resources.HIDE_TITLE;
                AutomationProperties.SetName(TbTitleAuthorVisibility, Properties.Resources.HIDE_TITLE);
            }
            else
            {
                TbTitleAuthorVisibility.ToolTip = Properties.Resources.SHOW_TITLE;
                AutomationProperties.SetName(TbTitleAuthorVisibility, Properties.Resources.SHOW_TITLE);
            }
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TbTitleAuthorVisibility_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab on the toggle asks this control to move focus upward rather than to the
            // previous tab stop.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (Keyboard.IsKeyDown(Key.Tab))
                {
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
                }
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes whatever the sync flag, so an unloaded view no longer answers populate
            // or dispose requests.
            FiltersViewModel.Instance.DisposeFilterView -= new EventHandler(DisposeView);
            FiltersViewModel.Instance.PopulateFilterView -= new EventHandler(PopulateView);
        }

    }
}
