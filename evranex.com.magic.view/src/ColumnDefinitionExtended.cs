/*
 * Grid column definition with a Visible flag that shrinks the column to zero width and hides the
 * first child placed in it. Changing Visible re-coerces Width, and the Width coercion callback
 * reads Visible and sets the child's Visibility, so all hiding happens inside coercion. For this
 * type, Width defaults to one star.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace evranex.com.magic.view {
    public class ColumnDefinitionExtended : System.Windows.Controls.ColumnDefinition {
        #region Properties
        /// <summary>
        /// Registered in the static constructor with a default of true, so columns are shown unless
        /// Visible is set to false.
        /// </summary>
        public static DependencyProperty VisibleProperty;
        public bool Visible {
            get {
                return (bool)GetValue(VisibleProperty);
            }
            set {
                SetValue(VisibleProperty, value);
            }
        }
        #endregion

        static ColumnDefinitionExtended() {
            VisibleProperty = DependencyProperty.Register("Visible",
                typeof(bool),
                typeof(ColumnDefinitionExtended),
                new PropertyMetadata(true, new PropertyChangedCallback(OnVisibleChanged)));
            ColumnDefinition.WidthProperty.OverrideMetadata(typeof(ColumnDefinitionExtended),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), null,
                new CoerceValueCallback(CoerceWidth)));
        }

        public static void SetVisible(DependencyObject obj, bool nVisible) {
            obj.SetValue(VisibleProperty, nVisible);
        }

        public static bool GetVisible(DependencyObject obj) {
            return (bool)obj.GetValue(VisibleProperty);
        }

        private static void OnVisibleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            obj.CoerceValue(ColumnDefinition.WidthProperty);
        }

        /// <summary>
        /// Returns zero width when Visible is false and otherwise returns the requested width
        /// unchanged. Coercion keeps the base value, so a 2* column becomes 0 when hidden and goes
        /// back to 2* when Visible is true again.
        /// </summary>
        private static object CoerceWidth(DependencyObject obj, object nValue) {
            UIElement uie = null;
            ColumnDefinitionExtended coldefex = (ColumnDefinitionExtended)obj;
            Grid grid = (Grid)coldefex.Parent;
            if (grid != null) {
                ColumnDefinitionCollection coldefs = grid.ColumnDefinitions;
                int index = coldefs.IndexOf(coldefex);
                int numChildren = grid.Children.Count;
                // Finds the first child whose Grid.Column equals this column's index. A child that
                // only spans into this column from an earlier one is not matched.
                for (int i = 0; i < numChildren; i++) {
                    uie = grid.Children[i];
                    int column = Grid.GetColumn(uie);
                    if (column == index) {
                        break;
                    }
                    // Only a child in this column is shown or hidden; none found leaves uie null.
                    uie = null;
                }
                if (uie != null) {
                    // The child is set to Hidden rather than Collapsed, so it stays in the visual
                    // tree and appears again when Visible returns to true.
                    uie.Visibility = coldefex.Visible ? Visibility.Visible : Visibility.Hidden;
                }
                if (!coldefex.Visible) {
                    return new GridLength(0);
                }
                else {
                    return nValue;
                }
            }
            // Until the column belongs to a Grid, Visible alone decides, so a width set in XAML is
            // kept.
            return coldefex.Visible ? nValue : new GridLength(0);
        }
    }
}
