/*
 * Hosts a lazily created Product view inside this grid cell and adds or removes it as the bound
 * item view model's Load property changes. On first load it sets a minimum width and a height,
 * which is taller when the shared products view model shows title and author. It then subscribes
 * to the item's events and binds Visibility to its Visible property. The height is recomputed
 * whenever the item raises UpdateProductHeight. On unload, teardown happens only if the item has
 * left the shared product list: the child is disposed, events are unhooked, and bindings and
 * DataContext are cleared.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using evranex.com.magic.vm;
using evranex.com.magic.enums;
using evranex.com.utils;
using evranex.com.magic.view;

namespace evranex.com.magic.view
{
    /// <summary>
    /// ProductViewGrid.xaml 的交互逻辑
    /// </summary>
    public partial class ProductViewGrid : UserControl
    {
        public static double MIN_WIDTH = 200;
        public static double HEIGHT = 250;
        public static double TITLE_AUTHOR_HEIGHT = 80;

        private ProductViewModel _objProductVM;
        private Product _objProductView;

        public ProductViewGrid()
        {
            InitializeComponent();
        }

        static public ExtendedScrollViewer ParentScrollContainer { get; set; }

        private void UserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            // Unhooking first makes the setup run once, so a later reload into the visual tree
            // does not subscribe the handlers a second time.
            Loaded -= UserControl_Loaded;
            MinWidth = MIN_WIDTH;
            if (ProductsViewModel.Instance.TitleAuthorVisibility)
            {
                // With title and author shown, the height is 250 + 80 = 330; otherwise it stays
                // 250.
                this.Height = ProductViewGrid.HEIGHT + TITLE_AUTHOR_HEIGHT;
            }
            else
            {
                this.Height = ProductViewGrid.HEIGHT;
            }
            // DataContext must already be a ProductViewModel here, or the cast throws.
            this._objProductVM = (ProductViewModel)this.DataContext;
            _objProductVM.PropertyChanged += objProduct_PropertyChanged;
            _objProductVM.UpdateProductHeight += UpdateHeight;
            if (_objProductVM.Load)
            {
                LoadProduct();
            }
            this.SetBinding(UserControl.VisibilityProperty, CommonUtil.GetBinding("Visible", _objProductVM, PropertyType.Converter));
        }

        private void UpdateHeight(Object sender, EventArgs e)
        {
            if (ProductsViewModel.Instance.TitleAuthorVisibility)
            {
                this.Height = ProductViewGrid.HEIGHT + TITLE_AUTHOR_HEIGHT;
            }
            else
            {
                this.Height = ProductViewGrid.HEIGHT;
            }
        }

        private void objProduct_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are lowercased before matching, so a change to "Load" reaches the "load" case.
            switch(e.PropertyName.ToLower())
            {
                case "load":
                    {
                        if (_objProductVM.Load)
                        {
                            LoadProduct();
                        }
                        else
                        {
                            RemoveProduct();
                        }
                        break;
                    }
            }
        }

        private void LoadProduct()
        {
            // The Product child is created once and reused across Load toggles, sharing this
            // control's DataContext.
            if (_objProductView == null)
            {
                _objProductView = new Product();
                _objProductView.DataContext = this.DataContext;
            }
            // The Parent check keeps the child from being added twice when Load is raised again
            // while it is already shown.
            if (_objProductView.Parent == null)
            {
                GridViewContainer.Children.Add(_objProductView);
            }
        }

        private void RemoveProduct()
        {
            if (_objProductView != null && _objProductView.Parent != null)
            {
                GridViewContainer.Children.Remove(_objProductView);
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded also fires when the control only leaves the visual tree. Tearing down only
            // for items gone from the list keeps subscriptions for items that may load again.
            if (ProductsViewModel.Instance.Products.IndexOf(_objProductVM) == -1)
            {
                this._objProductVM.PropertyChanged -= objProduct_PropertyChanged;
                this._objProductVM.UpdateProductHeight -= UpdateHeight;
                if(this._objProductView != null)
                {
                    try
                    {
                        GridViewContainer.Children.Remove(_objProductView);
                    }
                    catch
                    {
                    }
                    this._objProductView.Dispose();
                    this._objProductView = null;
                }
                BindingOperations.ClearAllBindings(this);
                this.DataContext = null;
                this.Loaded -= UserControl_Loaded;
                this.Unloaded -= OnUnloaded;

                // The shared scroll container is dropped only once no products remain and SyncFlag
                // is false.
                if (ProductsViewModel.Instance.Products.Count == 0 && !evranex.com.magic.vm.SyncVM.Instance.SyncFlag)
                {
                    ParentScrollContainer = null;
                }
                _objProductVM = null;
            }
        }

    }
}
