/*
 * Dialogs a page asks for through MEF; the tests swap in a recorder.
 */
namespace Pelrenor.Setup.SSKViewer.Services
{
    using System.Windows.Forms;

    public interface IViewerService
    {
        BrowseResult BrowseForFolder(string startFolder);

        void ShowMessage(string message, string title);
    }

    public class BrowseResult
    {
        public DialogResult result;
        public string SelectedPath;
    }
}
