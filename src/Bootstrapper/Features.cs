/*
 * Carries the install's total required disk space to the page.
 */
namespace Pelrenor.Setup.SSKViewer.Bootstrapper
{
    public class Features
    {
        // In megabytes.
        public long TotalRequiredSpace { get; set; }
    }
}
