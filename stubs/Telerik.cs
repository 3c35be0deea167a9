// Replacement for the Telerik grid: it holds its ItemsSource; its columns are the items' public
// properties.
namespace Telerik.Windows.Controls {
    using System.Collections;
    using System.Windows;

    public class RadGridView : UIElement {
        public IEnumerable ItemsSource { get; set; }
    }
}
