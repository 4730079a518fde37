/*
 * Starts the viewer. It builds the engine from the command-line arguments and reads REQUIREDSPACE
 * from it. It then composes the assembly's MEF parts with the engine and a Features value, takes
 * the custom options page, merges its resources, hands it the engine and shows it inside RootView.
 */
namespace Pelrenor.Setup.SSKViewer
{
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Windows;
    using Bootstrapper;
    using CustomPages;
    using Pages;
    using Pelrenor.Setup.Engine.Services;

    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The engine's variables, REQUIREDSPACE (megabytes) among them, come as NAME=VALUE arguments.
            var engine = new SetupEngine(e.Args);
            // A missing or non-numeric value leaves requiredSpace at 0, because TryParse sets its
            // out value to 0 when it fails.
            long.TryParse(engine.GetEngineProperty("REQUIREDSPACE"), out var requiredSpace);
            var container = new CompositionContainer(new AssemblyCatalog(typeof(App).Assembly));
            // Both values are exported before GetExportedValue, so the page's engine and Features
            // imports are filled when MEF creates it.
            container.ComposeExportedValue(engine);
            container.ComposeExportedValue(new Features { TotalRequiredSpace = requiredSpace });
            var page = container.GetExportedValue<ICustomUserOptionsPage>();
            Resources.MergedDictionaries.Add(page.GetResourceDictionary());
            var model = (BaseUserOptionsViewModel)page;
            // This is set before the ready signal, so the page's hook already sees the running
            // setup.
            model.RunningSetupInstance = engine;
            model.BootstrapperModelReady();
            var rootView = new RootView();
            rootView.PageContent.Content = page;
            rootView.Show();
        }
    }
}
