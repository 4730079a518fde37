/*
 * Empty marker type for the page's Context.
 */
namespace Pelrenor.Setup.SSKViewer.StateHandlers
{
    public interface IInstallState
    {
    }
}
