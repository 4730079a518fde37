/*
 * Points the main window's footer at this page's view model and swaps in the single-serial footer
 * template, but only for the page its transitioning host is currently showing. This keeps a page
 * that loads while not being displayed from taking over the footer.
 */
namespace Pelrenor.Setup.SSKViewer
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using Pelrenor.UX.WPF.Toolkit;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Interaction logic for CustomInstallerPageView.xaml
    /// </summary>
    public partial class CustomInstallerPageView : UserControl
    {
        public CustomInstallerPageView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            var transitioningContent = this.ParentOfType<UxtTransitioningContent>();
            if (transitioningContent != null && DataContext == transitioningContent.Content)
            {
                ChangeFooter();
            }
        }

        private void ChangeFooter()
        {
            // The change is queued on the dispatcher, so it runs after the Loaded handler has
            // returned rather than inside it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var changeFooter = Application.Current.MainWindow.FindName("FooterControlContent") as ContentControl;
                // Clearing to null first makes the next assignment a real change, so the footer's
                // bindings refresh even when it already held this same view model.
                changeFooter.DataContext = null;
                changeFooter.DataContext = DataContext;
                changeFooter.Template = (ControlTemplate)Application.Current.Resources["SingleSerialPageFooterTemplate"];
            }));
        }
    }
}
