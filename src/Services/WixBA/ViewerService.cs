/*
 * Windows Forms version of the viewer service, exported under IViewerService: a folder picker
 * opened at the given folder, and a plain message box.
 */
namespace Pelrenor.Setup.SSKViewer.Services.WixBA
{
    using System.ComponentModel.Composition;
    using System.Windows.Forms;

    [Export(typeof(IViewerService))]
    public class ViewerService : IViewerService
    {
        public BrowseResult BrowseForFolder(string startFolder)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = startFolder })
            {
                // The result and path are read before the dialog is disposed.
                return new BrowseResult { result = dialog.ShowDialog(), SelectedPath = dialog.SelectedPath };
            }
        }

        public void ShowMessage(string message, string title)
        {
            MessageBox.Show(message, title);
        }
    }
}
