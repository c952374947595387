/*
 * Raises a shared static event each time any instance becomes visible and, on load, copies the
 * instance's ParticleColor brush into its own resources under ParticleFillColor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace evranex.com.magic.view
{
    /// <summary>
    /// Animation.xaml 的交互逻辑
    /// </summary>
    public partial class Animation : UserControl
    {
        /// <summary>
        /// Static, so one subscription receives notices from every instance, with the visible
        /// instance passed as sender.
        /// </summary>
        public static event EventHandler Animationfocus2;
        // Registered with the type, so styles and setters parsed before the first instance
        // resolve the property.
        public static readonly DependencyProperty ParticleColorProperty = DependencyProperty.Register("ParticleColor", typeof(SolidColorBrush), typeof(Animation), null);
        public SolidColorBrush ParticleColor
        {
            get { return (SolidColorBrush)GetValue(ParticleColorProperty); }
            set { SetValue(ParticleColorProperty, value); }
        }

        

        public Animation()
        {
            InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(UserControl_IsVisibleChanged);
        }
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible raises the event; hiding does nothing.
            if ((bool)e.NewValue == true)
            {
                // ContextIdle runs below Render priority, so handlers run after pending layout and
                // rendering finish.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new Action(() =>
                    {
                        // The local copy keeps an unsubscribe between the null check and the call
                        // from causing a null call.
                        EventHandler handler = Animationfocus2;
                        if (handler != null)
                        {
                            handler(this, new EventArgs());
                        }
                    }
                    ));
            }
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // With no brush set, the resource keeps its XAML value; later ParticleColor changes
            // are not copied, since no change callback exists.
            if (ParticleColor != null)
            {
                Resources["ParticleFillColor"] = this.ParticleColor;
            }
        }
    }
}
