/*
 * Builds the custom installer page through MEF as App does. It uses a stub engine made from
 * NAME=VALUE arguments, a chosen required space in megabytes and a recording viewer service. The
 * tests check that bracketed references in the install location are expanded, that ShowWarnings
 * refuses bad folders and reports why, and that OnPreInstall writes the folder back only to a
 * running setup.
 */
namespace Pelrenor.Setup.SSKViewer.Tests
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Bootstrapper;
    using CustomPages;
    using Pages;
    using Pelrenor.Setup.Engine.Services;
    using Resources;
    using Services;
    using Xunit;

    public class CustomInstallerPageTests
    {
        private readonly RecordingViewerService viewer = new RecordingViewerService();
        private SetupEngine engine;

        // Joins the page as App does; a TypeCatalog keeps the WPF views, which cannot load here, out.
        private CustomInstallerPageViewModel Page(long requiredSpace, params string[] args)
        {
            engine = new SetupEngine(args);
            var container = new CompositionContainer(new TypeCatalog(typeof(CustomInstallerPageViewModel)));
            container.ComposeExportedValue(engine);
            container.ComposeExportedValue(new Features { TotalRequiredSpace = requiredSpace });
            // Each message the page shows lands in viewer.Messages.
            container.ComposeExportedValue<IViewerService>(viewer);
            var page = (CustomInstallerPageViewModel)container.GetExportedValue<ICustomUserOptionsPage>();
            // RunningSetupInstance stays null here, unlike in App; the OnPreInstall test relies on
            // that.
            page.BootstrapperModelReady();
            return page;
        }

        // A ']' before its '[', a '[' with no ']' and a value that refers to itself are kept as they are.
        [Theory(Timeout = 10000)]
        [InlineData("[Root][Vendor]/[App]/[Vendor]", "/opt/Acme/Viewer/Acme")]
        [InlineData("/opt]old/[App]/[draft", "/opt]old/Viewer/[draft")]
        [InlineData("[Loop]/[App]", "[Loop]/Viewer")]
        public async Task ModelReadyExpandsEachReferenceInInstallLocation(string location, string expected)
        {
            // xUnit enforces Timeout only on async tests, so building the page on Task.Run makes a
            // never-ending expansion fail after 10 seconds. Example:
            // "[Root][Vendor]/[App]/[Vendor]" becomes "/opt/" + "Acme" + "/" + "Viewer" + "/" +
            // "Acme".
            var page = await Task.Run(() => Page(0, "INSTALLLOCATION=" + location, "Root=/opt/", "Vendor=Acme", "App=Viewer", "Loop=[Loop]"));
            Assert.Equal(expected, page.InstallFolder);
            // A later ready signal must reset a status that ShowWarnings has set back to
            // NotValidated.
            page.ShowWarnings();
            page.BootstrapperModelReady();
            Assert.Equal(ValidationStatus.NotValidated, page.InstallPathValidationStatus);
        }

        // message: null where the folder passes, "" for the path service's own errors, else a ViewerStrings name.
        // requiredSpace -1: a gigabyte more than the temp folder's drive has free.
        [Theory]
        [InlineData(null, 1, null)]
        [InlineData("relative/folder", 0, "")]
        [InlineData("", 0, "ERROR_INVALIDPATH")]
        [InlineData(null, -1, "ERROR_FREESPACE")]
        public void ShowWarningsShowsWhyAFolderIsRefused(string folder, long requiredSpace, string message)
        {
            if (requiredSpace == -1)
            {
                // Free bytes / 1048576 gives megabytes, and 1024 more is a gigabyte beyond. For
                // example, 51200 MB free gives 52224 required.
                requiredSpace = new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).AvailableFreeSpace / 1048576 + 1024;
            }
            // A null folder stands for the temp folder, which exists and is rooted, so only the
            // space check can refuse it.
            var page = Page(requiredSpace, "INSTALLLOCATION=" + (folder ?? Path.GetTempPath()));
            Assert.Equal(message == null, page.ShowWarnings());
            Assert.Equal(message == null ? ValidationStatus.Valid : ValidationStatus.Invalid, page.InstallPathValidationStatus);
            // For "relative/folder", the stub engine's error list holds "The path is not a full
            // path.", and that list is the expectation.
            var expected = message == null ? new string[0] : message == "" ? engine.GetErrors().ToArray() : new[] { ViewerStrings.ResourceManager.GetString(message) };
            // The recorder stores each message as "title: text", with DIALOG_TITLE as the title.
            Assert.Equal(expected.Select(text => ViewerStrings.DIALOG_TITLE + ": " + text), viewer.Messages);
        }

        [Fact]
        public void OnPreInstallWritesTheFolderOnlyToARunningSetup()
        {
            var page = Page(0, "INSTALLLOCATION=/opt/old");
            page.InstallFolder = "/opt/new";
            // No running setup yet, so the engine's value must stay "/opt/old".
            page.OnPreInstall();
            Assert.Equal("/opt/old", engine.GetEngineProperty("INSTALLLOCATION"));
            page.RunningSetupInstance = engine;
            page.OnPreInstall();
            Assert.Equal("/opt/new", engine.GetEngineProperty("INSTALLLOCATION"));
        }

        private class RecordingViewerService : IViewerService
        {
            public List<string> Messages { get; } = new List<string>();

            public BrowseResult BrowseForFolder(string startFolder)
            {
                // Returns null, since no test opens the folder picker.
                return null;
            }

            public void ShowMessage(string message, string title)
            {
                Messages.Add(title + ": " + message);
            }
        }
    }
}
