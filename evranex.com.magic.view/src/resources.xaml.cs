/*
 * Shows a collapsible list of resources taken from the main view model's ResourceVM. On load it
 * binds the arrow images and the item grid's visibility to ExtendedViewVisibility, subscribes to
 * the static RepopulateResourceView event and binds the items control to Items, opening the list
 * if it is closed. Expand toggles the list: opening sets the flag and then animates the height up,
 * while closing animates the height to zero and clears the flag only when that animation
 * completes. Mouse, pen, Enter and Space call Expand unless a product or filter manipulation is in
 * progress.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using evranex.com.magic.converter;
using evranex.com.magic.enums;
using evranex.com.magic.vm;
using evranex.com.utils;

namespace evranex.com.magic.view
{
    public partial class Resources : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded and null before it, so every handler that reads it relies on
        /// Loaded having run.
        /// </summary>
        ResourceVM _resourceVM;

        public Resources()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _resourceVM = MainViewModel.Instance.ResourceViewModel;
            // The event is static, so it is removed again in UserControl_Unloaded; otherwise the
            // class would keep an unloaded control referenced and keep repopulating it.
            ResourceVM.RepopulateResourceView += ResourceVM_RepopulateResourceView;

            InverseBoolToVisibilityConverter InvertBooltoVisibilityConverter = new InverseBoolToVisibilityConverter();
            InvertBooltoVisibilityConverter.Value_False = Visibility.Collapsed;
            InvertBooltoVisibilityConverter.Value_True = Visibility.Visible;

            BoolToVisibilityConverter BooltoVisibilityConverter = new BoolToVisibilityConverter();
            BooltoVisibilityConverter.Value_False = Visibility.Collapsed;
            BooltoVisibilityConverter.Value_True = Visibility.Visible;

            // The down arrow goes through the inverse converter while the up arrow and the item
            // grid share the plain one, so the two arrows show opposite states for the same flag.
            ImgDownArrow.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ExtendedViewVisibility", InvertBooltoVisibilityConverter, _resourceVM, PropertyType.BindsTwoWayByDefault));
            ImgUpArrow.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ExtendedViewVisibility", BooltoVisibilityConverter, _resourceVM, PropertyType.BindsTwoWayByDefault));
            GrdResourceItems.SetBinding(VisibilityProperty, CommonUtil.GetBinding("ExtendedViewVisibility", BooltoVisibilityConverter, _resourceVM, PropertyType.BindsTwoWayByDefault));

            PopulateElements();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ResourceVM.RepopulateResourceView -= ResourceVM_RepopulateResourceView;
        }
        private void setBindingToView(ItemsControl objElement)
        {
            ResourceVM objResourceVM = MainViewModel.Instance.ResourceViewModel;
            // OneWay: the list follows the view model's Items but never writes back.
            Binding objBinding = CommonUtil.GetBinding("Items", objResourceVM, PropertyType.OneWay);

            objElement.SetBinding(ItemsControl.ItemsSourceProperty, objBinding);
            // Expand toggles the list, so a rebind, including the one from Loaded, opens it only
            // when it is closed; a list already open stays open with its new items.
            if (_resourceVM.ExtendedViewVisibility)
                return;
            Expand();
        }

        private void ResourceVM_RepopulateResourceView(object sender, EventArgs e)
        {
            PopulateElements();
        }

        private void PopulateElements()
        {
            setBindingToView(IcResource);
        }

        private void Expand()
        {
            // This check also covers calls from setBindingToView, so a repopulate during a
            // manipulation rebinds the items without opening the list.
            if (ProductsViewModel.Instance.ProductsManipulation || FiltersViewModel.Instance.FilterManipulation)
                return;

            if (_resourceVM.ExtendedViewVisibility == false)
            {
                _resourceVM.ExtendedViewVisibility = true;
                // Each row is given 26 units of height; for example, 5 items animate from 0 to 130
                // over 150 ms.
                int maxHeight = (_resourceVM.Items.Count()) * 26;

                DoubleAnimation animation = new DoubleAnimation(0, maxHeight, TimeSpan.FromMilliseconds(150));
                AnimationClock clock = animation.CreateClock();

                // The animation holds its end value once finished, so the grid keeps that height
                // until the next animation replaces it.
                GrdResourceItems.ApplyAnimationClock(HeightProperty, clock);
            }
            else
            {
                // With no From value, the close starts from the current animated height and
                // shrinks to 0.
                DoubleAnimation animation = new DoubleAnimation(0, TimeSpan.FromMilliseconds(150));
                // The flag is flipped only on completion, so the grid stays visible while it
                // shrinks.
                animation.Completed += ResourceViewAnimation_Completed;
                AnimationClock clock = animation.CreateClock();

                GrdResourceItems.ApplyAnimationClock(HeightProperty, clock);
            }
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A pen tap's promoted mouse event is left to Grid_StylusUp.
            if (e.StylusDevice != null)
                return;
            if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
                return;
            Expand();
        }

        private void Grid_StylusUp(object sender, StylusEventArgs e)
        {
            if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
                return;
            Expand();
        }

        private void ResourceViewAnimation_Completed(object sender, EventArgs e)
        {
            GC.Collect();
            // Reached only from the closing branch, where the flag is true, so the toggle sets it
            // to false.
            _resourceVM.ExtendedViewVisibility = !_resourceVM.ExtendedViewVisibility;
        }
        private void txtResourceName_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter and Space toggle the list; other keys pass through.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                if (FiltersViewModel.Instance.FilterManipulation || ProductsViewModel.Instance.ProductsManipulation)
                    return;
                Expand();
            }
        }

        private void Resource_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
