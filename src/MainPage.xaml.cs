/*
 * Defines the page control that App assigns as RootVisual when the application starts.
 */
namespace SilverlightApplication1 {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public partial class MainPage : UserControl {
        public MainPage() {
            // Builds the elements declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
