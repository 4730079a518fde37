/*
 * Window that hosts the page. Install proceeds only if the page's ShowWarnings returns true; then
 * OnPreInstall runs and the window closes.
 */
namespace Pelrenor.Setup.SSKViewer
{
    using System.Windows;
    using System.Windows.Input;
    using Pages;

    public partial class RootView : Window
    {
        // Raised by the footer's Install button.
        public static readonly RoutedCommand InstallCommand = new RoutedCommand();

        public RootView()
        {
            InitializeComponent();
            // Bound on the window, so the footer button's routed command bubbles up to it.
            CommandBindings.Add(new CommandBinding(InstallCommand, Install));
        }

        private void Install(object sender, ExecutedRoutedEventArgs e)
        {
            var page = (BaseUserOptionsViewModel)PageContent.Content;
            if (page.ShowWarnings())
            {
                page.OnPreInstall();
                Close();
            }
        }
    }
}
