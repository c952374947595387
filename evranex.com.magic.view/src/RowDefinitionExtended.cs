using System.Windows.Controls;

namespace evranex.com.magic.view {
    /// <summary>
    /// The row twin of ColumnDefinitionExtended, as ProductMenu's rows name it.
    /// </summary>
    public class RowDefinitionExtended : RowDefinition {
    }
}
