using System.Windows;
using System.Windows.Controls;

namespace evranex.com.magic.view {
    /// <summary>
    /// Grid row that can be hidden through Visible, the row twin of ColumnDefinitionExtended: hiding forces its
    /// height to 0 and hides the child placed in that row.
    /// </summary>
    public class RowDefinitionExtended : RowDefinition {
        public static DependencyProperty VisibleProperty;
        public bool Visible {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        static RowDefinitionExtended() {
            VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(RowDefinitionExtended),
                new PropertyMetadata(true, new PropertyChangedCallback(OnVisibleChanged)));
            RowDefinition.HeightProperty.OverrideMetadata(typeof(RowDefinitionExtended),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null, new CoerceValueCallback(CoerceHeight)));
        }

        public static void SetVisible(DependencyObject obj, bool nVisible) {
            obj.SetValue(VisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj) {
            return (bool)obj.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            obj.CoerceValue(RowDefinition.HeightProperty);
        }

        private static object CoerceHeight(DependencyObject obj, object nValue) {
            RowDefinitionExtended rowdefex = (RowDefinitionExtended)obj;
            Grid grid = (Grid)rowdefex.Parent;
            if (grid == null)
                return new GridLength(0);
            int index = grid.RowDefinitions.IndexOf(rowdefex);
            foreach (UIElement uie in grid.Children) {
                if (Grid.GetRow(uie) == index) {
                    uie.Visibility = rowdefex.Visible ? Visibility.Visible : Visibility.Hidden;
                    break;
                }
            }
            return rowdefex.Visible ? nValue : new GridLength(0);
        }
    }
}
