/*
 * Base for a custom options page. MEF fills its viewer service, engine and Features imports.
 * BootstrapperModelReady forwards to the overridable hook. Before installing, RootView calls
 * ShowWarnings and, only if it returns true, OnPreInstall.
 */
namespace Pelrenor.Setup.SSKViewer.Pages
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq.Expressions;
    using Bootstrapper;
    using Pelrenor.Setup.Engine.Services;
    using Services;

    public enum ValidationStatus
    {
        NotValidated,
        Valid,
        Invalid
    }

    public abstract class BaseUserOptionsViewModel : INotifyPropertyChanged
    {
        [Import]
        protected IViewerService service;

        [Import]
        protected SetupEngine setupServices;

        public event PropertyChangedEventHandler PropertyChanged;

        [Import]
        public Features Features { get; set; }

        // The setup that the engine is running; null when none.
        public SetupEngine RunningSetupInstance { get; set; }

        // Called by the viewer once the engine's data is ready.
        public void BootstrapperModelReady()
        {
            OnBootstrapperModelReady();
        }

        public virtual bool ShowWarnings()
        {
            return true;
        }

        public virtual void OnPreInstall()
        {
        }

        protected virtual void OnBootstrapperModelReady()
        {
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // Takes the name from a lambda such as () => InstallFolder, giving "InstallFolder". A
            // body that is not a member access throws InvalidCastException.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }
    }
}
