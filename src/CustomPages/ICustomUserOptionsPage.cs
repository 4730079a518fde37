namespace Pelrenor.Setup.SSKViewer.CustomPages
{
    using System.Windows;
    using StateHandlers;

    // The contract the viewer finds custom pages by.
    public interface ICustomUserOptionsPage
    {
        ResourceDictionary GetResourceDictionary();

        IInstallState Context { get; set; }
    }
}
