/*
 * Shows one filter group: a header bound to the FilterBy text of the FilterViewModel in its
 * DataContext, an item list bound to the FilterButtons of a view model chosen by a shared
 * round-robin index, and a grid whose height animates open and shut. Taps, clicks, Enter and Space
 * expand or collapse it unless products or filters are being manipulated. Static events from
 * Filters make every loaded instance rebind and toggle, or dispose. Disposing resets the shared
 * index, clears bindings and raises DisposeFilterItem so the FilterItem controls drop their
 * DataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Automation;

using evranex.com.magic.config;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.utils;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Interaction logic for Filter.xaml
    /// </summary>
    public partial class Filter : UserControl
    {
        #region Data Members

        /// <summary>
        /// Shared by every Filter instance: the position in FiltersVM.Filters of the next view
        /// model whose buttons a Filter binds to. It is reset to 0 by Dispose.
        /// </summary>
        private static int iIndex;

        /// <summary>
        /// Read from DataContext on first load, so the DataContext must already be a
        /// FilterViewModel then, or the cast throws.
        /// </summary>
        private FilterViewModel _objFilterViewModel;

        private List<FilterItem> _objFilterItem;
        private List<ScrollableFilterItem> _objScrollableFilterItem;

        private bool _bLoaded;

        #endregion Data Members

        #region Events

        public static event EventHandler CloseOpenedPopUps;
        /// <summary>
        /// Raised after each rebinding of the item list.
        /// </summary>
        public static event EventHandler BindScrollableFilterButtonsToView;
        /// <summary>
        /// Raised from Dispose; every loaded FilterItem handles it by clearing its DataContext.
        /// </summary>
        public static event EventHandler DisposeFilterItem;

        #endregion Events

        #region Constructor

        public Filter()
        {
            InitializeComponent();

            _objFilterItem = new List<FilterItem>();
            _objScrollableFilterItem = new List<ScrollableFilterItem>();
        }

        #endregion Constructor

        #region Properties

        public static ExtendedScrollViewer ParentScrollContainer
        {
            get;
            set;
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree; the flag stops a
        /// second advance of iIndex. Unloaded removes the two handlers, so each load adds them
        /// again, removing them first so they are never added twice.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Filters.BindFilterItemsToView -= new EventHandler(setScrollableFilterItemBindingToView);
            Filters.BindFilterItemsToView += new EventHandler(setScrollableFilterItemBindingToView);
            Filters.Dispose -= new EventHandler(Dispose);
            Filters.Dispose+=new EventHandler(Dispose);

            if (!_bLoaded)
            {
                _objFilterViewModel = (FilterViewModel)this.DataContext;

                txtFilterName.SetBinding(TextBlock.TextProperty, CommonUtil.GetBinding("FilterBy", null, _objFilterViewModel));

                setBindingToView();

                // Set once from Title rather than bound, so a later change to Title is not shown
                // here.
                filtergrd.ToolTip = _objFilterViewModel.Title;
                AutomationProperties.SetName(filtergrd, _objFilterViewModel.Title);

                _bLoaded = true;
            }
        }


        /// <summary>
        /// Handler for Filters.BindFilterItemsToView: rebinds the item list, then toggles
        /// expansion.
        /// </summary>
        private void setScrollableFilterItemBindingToView(object sender, EventArgs e)
        {
            setBindingToView();
            Expand();
        }

        private void setBindingToView()
        {
            // Wraps the shared index. With 3 filters and iIndex at 3, it resets to 0, Filters[0]
            // is used and iIndex becomes 1. With an empty list, the index is 0 and there is no
            // element to take.
            if (MainViewModel.Instance.FiltersVM.Filters.Count <= iIndex)
            {
                iIndex = 0;
            }

            // The buttons shown come from the shared index, not from this control's DataContext.
            // Which filter's buttons appear therefore depends on the order in which the Filter
            // controls bind.
            FilterViewModel objFilterViewModel = MainViewModel.Instance.FiltersVM.Filters[iIndex++];
            Binding objFilterButtonBinding = CommonUtil.GetBinding("FilterButtons", objFilterViewModel, PropertyType.Settable);
            IcFilterItems.SetBinding(ItemsControl.ItemsSourceProperty, objFilterButtonBinding);

            if (BindScrollableFilterButtonsToView != null)
            {
                BindScrollableFilterButtonsToView(this, new EventArgs());
            }
        }

        private void Expand()
        {
            // Any of the three callers reaches this guard, so the expanded state never changes
            // while a manipulation is running.
            if (ProductsViewModel.Instance.ProductsManipulation || FiltersViewModel.Instance.FilterManipulation)
            {   //Prevent expanding filter toch disabled
                return;
            }

            // When collapsed, the flag is set first and the grid grows from 0. When expanded, the
            // grid shrinks, and the flag is cleared only once the animation completes.
            if (!_objFilterViewModel.ExtendedViewVisibility)
            {
                _objFilterViewModel.ExtendedViewVisibility = true;
                // The open height is 31 per button plus 25, so 4 buttons give 149. The animation
                // starts from 0 each time.
                int iFilterViewHeight = _objFilterViewModel.FilterButtons.Count() * 31 + 25;
                DoubleAnimation animation = new DoubleAnimation(0, iFilterViewHeight, TimeSpan.FromMilliseconds(150));
                GrdFilterItems.BeginAnimation(HeightProperty, animation);
            }
            else
            {
                // Only a target is given, so the grid shrinks from its current height to a
                // collapsed height of 50.
                DoubleAnimation closeAnimation = new DoubleAnimation(50, TimeSpan.FromMilliseconds(150));
                closeAnimation.Completed += new EventHandler(FilterViewAnimation_Completed);
                GrdFilterItems.BeginAnimation(HeightProperty, closeAnimation);
            }
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to Grid_StylusUp.
            if (e.StylusDevice != null)
            {
                return;
            }
            if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
            {
                return;
            }
            Expand();
        }

        private void Grid_StylusUp(object sender, StylusEventArgs e)
        {
            if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
            {
                return;
            }
            Expand();
        }

        private void FilterViewAnimation_Completed(object sender, EventArgs e)
        {
            GC.Collect();
            // Only the close animation calls this, so the flag goes from true back to false. Until
            // then it still reads true.
            _objFilterViewModel.ExtendedViewVisibility = !_objFilterViewModel.ExtendedViewVisibility;
        }

        /// <summary>
        /// If the deselect-all state is on, everything is deselected; otherwise that state is
        /// turned on and everything is selected. The tooltip and automation name always name the
        /// action the next tap will take.
        /// </summary>
        private void ToggleButton_StylusUp(object sender, StylusEventArgs e)
        {
            if (_objFilterViewModel.DeselectAllFilterVisibility)
            {
                _objFilterViewModel.OnDeselectAllClick();
                selectToggleBtn.ToolTip = Properties.Resources.SELECT_ALL_TEXT;
                AutomationProperties.SetName(selectToggleBtn, Properties.Resources.SELECT_ALL_TEXT);
            }
            else
            {
                _objFilterViewModel.DeselectAllFilterVisibility = true;
                selectToggleBtn.ToolTip = Properties.Resources.DESELECT_ALL_TEXT;
                AutomationProperties.SetName(selectToggleBtn, Properties.Resources.DESELECT_ALL_TEXT);
                _objFilterViewModel.OnSelectAllClick();
            }
        }

        /// <summary>
        /// Always deselects through the DeselectAll command and resets the toggle's label to
        /// select-all.
        /// </summary>
        private void Button_StylusUp(object sender, StylusEventArgs e)
        {
            selectToggleBtn.ToolTip = Properties.Resources.SELECT_ALL_TEXT;
            AutomationProperties.SetName(selectToggleBtn, Properties.Resources.SELECT_ALL_TEXT);
            _objFilterViewModel.DeselectAll.Execute(null);
        }

        /// <summary>
        /// Handler for Filters.Dispose. Resetting the index means the next binding round starts
        /// again at Filters[0].
        /// </summary>
        public void Dispose(object sender, EventArgs e)
        {
            iIndex = 0;

            BindingOperations.ClearAllBindings(txtFilterName);
            BindingOperations.ClearAllBindings(IcFilterItems);

            if (DisposeFilterItem != null)
            {
                DisposeFilterItem(this, new EventArgs());
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded removes the handlers so a control that is out of the tree no longer rebinds
            // or disposes on these static events.
            Filters.BindScrollableFilterItemsToView -= new EventHandler(setScrollableFilterItemBindingToView);
            Filters.BindFilterItemsToView -= new EventHandler(setScrollableFilterItemBindingToView);
            Filters.Dispose -= new EventHandler(Dispose);
        }

        /// <summary>
        /// Same toggle as ToggleButton_StylusUp, reached through the access key.
        /// </summary>
        private void selectToggleBtn_AccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            if (_objFilterViewModel.DeselectAllFilterVisibility)
            {
                _objFilterViewModel.OnDeselectAllClick();
                selectToggleBtn.ToolTip = Properties.Resources.SELECT_ALL_TEXT;
                AutomationProperties.SetName(selectToggleBtn, Properties.Resources.SELECT_ALL_TEXT);
            }
            else
            {
                _objFilterViewModel.DeselectAllFilterVisibility = true;
                selectToggleBtn.ToolTip = Properties.Resources.DESELECT_ALL_TEXT;
                AutomationProperties.SetName(selectToggleBtn, Properties.Resources.DESELECT_ALL_TEXT);
                _objFilterViewModel.OnSelectAllClick();
            }
        }

        private void filtergrd_KeyDown(object sender, KeyEventArgs e)
        {
            // Return and Space act like a tap on the header, with the same manipulation guard.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
                {
                    return;
                }
                Expand();
            }

            // Up moves focus to the previous element only while the resource button is hidden. No
            // key is marked handled here.
            if (e.Key == Key.Up && !ComponentVisibilityManager.Instance.ResourceButtonVisbility)
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Up));
            }
        }

        #endregion Event Handlers

    }
}
