/*
 * A setup page that lets the user choose an install folder. MEF picks it up through its export as
 * a custom user options page. When the bootstrapper model is ready, the page reads the
 * INSTALLLOCATION engine property and expands the bracketed property references inside it. The
 * user can then edit the folder or browse for one. ShowWarnings checks that the path is legal and
 * that the drive has enough free space, showing a message box for each problem it finds.
 * OnPreInstall writes the chosen folder back to INSTALLLOCATION, the same property it was read
 * from.
 */
namespace Pelrenor.Setup.SSKViewer
{
    using Services;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using Bootstrapper;
    using CustomPages;
    using Pelrenor.Setup.Engine.Services;
    using Pages;
    using System.Windows.Resources;
    using UX.WPF.Toolkit;
    using Services.WixBA;
    using StateHandlers;
    using Resources;

    // The Export attribute allows MEF to discover this class as a custom user options page.
    [Export(typeof(ICustomUserOptionsPage))]

    public class CustomInstallerPageViewModel : BaseUserOptionsViewModel, ICustomUserOptionsPage
    {
        #region Private Fields
        private string strInstallFolder;
        private ValidationStatus installPathValidationStatus;
        #endregion

        #region BrowseForInstallFolderCommand
        /// <summary>
        /// Notifies only on a real change, so setting the same path again raises no
        /// PropertyChanged.
        /// </summary>
        public string InstallFolder
        {
            get
            {
                return strInstallFolder;
            }

            set
            {
                // make sure the string is actually changing
                if (value != strInstallFolder)
                {
                    strInstallFolder = value;
                    OnPropertyChanged(() => InstallFolder);
                }
            }
        }

        ICommand browseForInstallFolderCommand;

        public ICommand BrowseForInstallFolderCommand
        {
            get
            {
                if (browseForInstallFolderCommand == null)
                {
                    // Built once on first read and then reused for every later binding.
                    browseForInstallFolderCommand = new RelayCommand(() => BrowseForFolder());
                }
                return browseForInstallFolderCommand;
            }
        }

        public void BrowseForFolder()
        {
            // The dialog opens at the install path service's target folder, not at the current
            // InstallFolder. Anything other than OK leaves the folder unchanged.
            var result = service.BrowseForFolder(setupServices.InstallPath.GetTargetInstallFolder());
            if (result.result == System.Windows.Forms.DialogResult.OK)
            {
                InstallFolder = result.SelectedPath;
            }
        }
        #endregion

        public ValidationStatus InstallPathValidationStatus
        {
            get
            {
                return installPathValidationStatus;
            }

            set
            {
                // Unlike InstallFolder, this notifies on every set, even when the status is the
                // same.
                installPathValidationStatus = value; OnPropertyChanged(() => InstallPathValidationStatus);
            }
        }

        protected override void OnBootstrapperModelReady()
        {
            InstallPathValidationStatus = ValidationStatus.NotValidated;
            // Resets the status before loading the folder, so a path from an earlier run never
            // shows as validated.
            InstallFolder = GetInstallFolder("INSTALLLOCATION");
        }

        public ResourceDictionary GetResourceDictionary()
        {
            return Application.LoadComponent(new Uri("Pelrenor.Setup.SSKViewer;component/Resources/Views.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
        }


        private string GetInstallFolder(string propertyName)
        {
            string strInstallLocation = setupServices.Engine.GetEngineProperty(propertyName);
            // Expands [NAME] references one at a time, left to right. For example
            // "[ProgramFilesFolder]App" becomes that property's value followed by "App". A value
            // put in is not searched again, so one that contains its own reference stays as it is,
            // and so does a '[' with no ']' after it.
            int searchIndex = 0;
            while (strInstallLocation.IndexOf('[', searchIndex) >= 0)
            {
                int openIndex = strInstallLocation.IndexOf('[', searchIndex);
                int closeIndex = strInstallLocation.IndexOf(']', openIndex);
                // With no closing bracket the loop stops and the rest of the text is kept as
                // written.
                if (closeIndex < 0)
                {
                    break;
                }
                // Takes the text between the '[' and the first ']' after it, without the brackets.
                string referenceName = strInstallLocation.Substring(openIndex + 1, closeIndex - openIndex - 1);
                string referenceValue = setupServices.Engine.GetEngineProperty(referenceName);
                strInstallLocation = strInstallLocation.Substring(0, openIndex) + referenceValue + strInstallLocation.Substring(closeIndex + 1);
                // Resumes just past the inserted value. For "[A]x" with A = "C:\": openIndex 0,
                // closeIndex 2, result "C:\x", searchIndex 3. No '[' follows, so the loop ends.
                searchIndex = openIndex + referenceValue.Length;
            }

            return strInstallLocation;
        }

        public override bool ShowWarnings()
        {
            if (!ValidateInstallPath())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks run in order, legality first and then free space. The first failure marks the
        /// status Invalid, shows its messages and returns false, so an illegal path never reaches
        /// the space check.
        /// </summary>
        public bool ValidateInstallPath()
        {
            if (!setupServices.InstallPath.IsLegalPath(strInstallFolder))
            {
                InstallPathValidationStatus = ValidationStatus.Invalid;
                // Each error from the service gets its own message box; the generic invalid-path
                // text appears only when the service reports none.
                if (setupServices.InstallPath.GetErrors().Count() > 0)
                {
                    foreach (var result in setupServices.InstallPath.GetErrors())
                    {
                        service.ShowMessage(result, Resources.ViewerStrings.DIALOG_TITLE);
                    }
                }
                else
                {
                    service.ShowMessage(Resources.ViewerStrings.ERROR_INVALIDPATH, Resources.ViewerStrings.DIALOG_TITLE);
                }
                return false;
            }
            // The required total is scaled by 1024 × 1024 (150 becomes 157,286,400), the usual
            // megabyte-to-byte factor.
            if (!setupServices.InstallPath.HasEnoughSpace(strInstallFolder, Features.TotalRequiredSpace * 1024d * 1024d))
            {
                InstallPathValidationStatus = ValidationStatus.Invalid;
                service.ShowMessage(Resources.ViewerStrings.ERROR_FREESPACE, Resources.ViewerStrings.DIALOG_TITLE);
                return false;
            }

            InstallPathValidationStatus = ValidationStatus.Valid;

            return true;
        }

        public override void OnPreInstall()
        {
            base.OnPreInstall();
            // Base pre-install work runs first, then INSTALLLOCATION receives the folder the user
            // ended with.
            UpdatePackageProperty("INSTALLLOCATION", InstallFolder);
        }
        private void UpdatePackageProperty(string property, string value)
        {
            // With no running setup instance the property is left untouched and no error is
            // raised.
            if (RunningSetupInstance == null)
            {
                return; // Nothing to do
            }
            // Update the engine property
            RunningSetupInstance.Engine.SetEngineProperty(property, value);
        }

        /// <summary>
        /// Plain storage with no change notification, unlike the other properties.
        /// </summary>
        public IInstallState Context
        {
            get
            {
                return context;
            }

            set
            {
                context = value;
            }
        }
        private IInstallState context;
    }
}
