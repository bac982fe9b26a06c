/*
 * Decides whether the patch described by an InstallManifest may be installed or uninstalled, and
 * returns an InstallConfiguration with the operation, a validity flag, a localized failure message
 * and whether an older patch must be removed first. Each public check reads machine state through
 * three injected collaborators: the installed baseline version from the Windows Installer wrapper,
 * the related patch entry from the registry manager, and Package Cache presence from the file
 * system manager. The UI and non-UI install checks apply similar rules in a different order. The
 * UI variant answers an already installed patch with an Uninstall operation rather than a failure.
 */
using System;
using Garvovex.Installer.Domain.Entity;
using Garvovex.Installer.Domain.Interfaces;
using Garvovex.Installer.Utility;
using Garvovex.Installer.Utility.Interfaces;
using Garvovex.Installer.Utility.Registration;
using Garvovex.Installer.Utility.Logging;
using Garvovex.Installer.Localization;

namespace Garvovex.Installer.Domain
{
    public class InstallValidator : IInstallValidator
    {
        private IWindowsInstallerWrapper _windowsInstallerWrapper;
        private IRegistryManager _registryManager;
        private IFileSystemManager _fileSystemManager;

        public InstallValidator(IWindowsInstallerWrapper windowsInstallerWrapper, IRegistryManager registryManager, IFileSystemManager fileSystemManager)
        {
            _windowsInstallerWrapper = windowsInstallerWrapper;
            _registryManager = registryManager;
            _fileSystemManager = fileSystemManager;
        }

        /// <summary>
        /// Checks run in a fixed order and the first one that decides returns: baseline version,
        /// leftover cache, same patch Id, same version text, then version order.
        /// </summary>
        public InstallConfiguration ValidateUiInstall(InstallManifest installManifest)
        {
            var baselineVersion = GetExistingBaselineVersion(installManifest.InstallDirReferenceCode);
            // A null result means no baseline is installed. Version.Equals compares every
            // component, so a baseline of "1.2" does not match a manifest value of "1.2.0",
            // because the unset build part is -1. A malformed BaselineVersion makes the Version
            // constructor throw instead of returning a configuration.
            if (baselineVersion == null || !baselineVersion.Equals(new Version(installManifest.BaselineVersion)))
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = false,
                    Message = String.Format(CommonStrings.INSTALLATION_FAILED_CAN_NOT_BE_INSTALLED_NO_BASELINE, installManifest.BaselineDisplayName, installManifest.DisplayName)
                };
            }

            var existingPatch = GetExistingPatch(installManifest.ProductName);
            // A Package Cache folder for this Id while the registry shows no related patch is
            // treated as the remains of an uninstall that is waiting for a reboot. The install is
            // refused and the folder path is logged.
            if (existingPatch == null && _fileSystemManager.PackageCacheEntryExists(installManifest.Id))
            {
                Logger.AppendToLog(String.Format("There is a Package Cache entry for this patch. If the machine has been rebooted after the patch was uninstalled you may delete the folder '{0}'", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Package Cache\" + installManifest.Id));
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = false,
                    Message = CommonStrings.INSTALLATION_FAILED_PACKAGE_CACHE_EXISTS_REBOOT
                };
            }

            // With no related patch and no cache leftover, a plain install is allowed.
            if (existingPatch == null)
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = true
                };
            }

            // If the same patch Id is already installed, the UI offers to remove it, so the
            // operation becomes Uninstall and stays valid.
            var currentPatchIsInstalled = CurrentPatchIsInstalled(existingPatch, installManifest.Id);
            if (currentPatchIsInstalled)
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Uninstall,
                    IsValid = true
                };
            }

            // A different Id with the same version text is refused. The comparison is ordinal on
            // strings, so "1.2" and "1.2.0" do not match here even though they name the same
            // release.
            bool currentPatchVersionIsInstalled = CurrentPatchVersionIsInstalled(existingPatch, installManifest.Version);
            if (currentPatchVersionIsInstalled)
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = false,
                    Message = CommonStrings.INSTALLATION_FAILED_CURRENT_PATCH_VERSION_ALREADY_INSTALLED
                };
            }

            // Both versions are parsed only after the string checks. Malformed version text throws
            // here.
            var ep = new Version(existingPatch.Version);
            var ip = new Version(installManifest.Version);

            // For example, existing 2.1.0 against manifest 2.0.5 gives 2.1.0 > 2.0.5, so the
            // install is refused. Existing 1.4 against 2.0 falls through to the upgrade case.
            if (ep > ip)
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = false,
                    Message = String.Format(CommonStrings.INSTALLATION_FAILED_NEWER_PATCH_ALREADY_INSTALLED, installManifest.DisplayName)
                };
            }

            // The only case left is an older related patch that the caller must remove before
            // installing. InstallOperation is not set here, so it keeps the enum's default value.
            return new InstallConfiguration
            {
                UninstallOldPatch = true,
                IsValid = true
            };
        }

        /// <summary>
        /// Starts from a valid Install configuration and changes it on failure. Patch checks come
        /// before the baseline check, and the baseline is checked only when no related patch
        /// exists.
        /// </summary>
        public InstallConfiguration ValidateInstall(InstallManifest installManifest)
        {
            var installConfiguration = new InstallConfiguration
            {
                InstallOperation = InstallOperation.Install,
                IsValid = true,
                Message = String.Empty
            };

            var existingPatch = GetExistingPatch(installManifest.ProductName);
            // Same leftover-cache rule as the UI path, but without the log line.
            if (existingPatch == null && _fileSystemManager.PackageCacheEntryExists(installManifest.Id))
            {
                return new InstallConfiguration
                {
                    InstallOperation = InstallOperation.Install,
                    IsValid = false,
                    Message = CommonStrings.INSTALLATION_FAILED_PACKAGE_CACHE_EXISTS_REBOOT
                };
            }

            if (existingPatch != null)
            {
                var currentPatchIsInstalled = CurrentPatchIsInstalled(existingPatch, installManifest.Id);
                // Unlike the UI path, reinstalling the same patch Id is a failure rather than an
                // uninstall.
                if (currentPatchIsInstalled)
                {
                    installConfiguration.IsValid = false;
                    installConfiguration.Message = String.Format(CommonStrings.INSTALLATION_FAILED_CURRENT_PATCH_ALREADY_INSTALLED, installManifest.DisplayName);
                    return installConfiguration;
                }

                bool currentPatchVersionIsInstalled = CurrentPatchVersionIsInstalled(existingPatch, installManifest.Version);
                if (currentPatchVersionIsInstalled)
                {
                    installConfiguration.IsValid = false;
                    installConfiguration.Message = CommonStrings.INSTALLATION_FAILED_CURRENT_PATCH_VERSION_ALREADY_INSTALLED;
                }

                var ep = new Version(existingPatch.Version);
                var ip = new Version(installManifest.Version);

                if (ep > ip)
                {
                    installConfiguration.IsValid = false;
                    installConfiguration.Message = String.Format(CommonStrings.INSTALLATION_FAILED_NEWER_PATCH_ALREADY_INSTALLED, installManifest.DisplayName);
                    return installConfiguration;
                }

                // The related patch is older, so it is flagged for removal. This path returns
                // without checking the baseline version.
                installConfiguration.UninstallOldPatch = true;
                return installConfiguration;
            }

            // This is reached only when the registry reports no related patch.
            var baselineVersion = GetExistingBaselineVersion(installManifest.InstallDirReferenceCode);
            // The != operator on Version compares by value, the same as Equals in the UI path.
            if (baselineVersion == null || baselineVersion != new Version(installManifest.BaselineVersion))
            {
                installConfiguration.IsValid = false;
                installConfiguration.Message = String.Format(CommonStrings.INSTALLATION_FAILED_CAN_NOT_BE_INSTALLED_NO_BASELINE, installManifest.BaselineDisplayName, installManifest.DisplayName);
                return installConfiguration;
            }

            return installConfiguration;
        }

        /// <summary>
        /// An uninstall is valid only when the registry's related patch carries exactly the
        /// manifest's Id. A missing or different patch yields the cannot-be-uninstalled message.
        /// </summary>
        public InstallConfiguration ValidateUninstall(InstallManifest installManifest)
        {
            var installConfiguration = new InstallConfiguration
            {
                InstallOperation = InstallOperation.Uninstall,
                IsValid = true,
                Message = String.Empty
            };

            var existingPatch = GetExistingPatch(installManifest.ProductName);

            // The null test short-circuits before Id is read. String.Equals is ordinal and
            // case-sensitive.
            if (existingPatch != null && installManifest.Id.Equals(existingPatch.Id))
            {
                return installConfiguration;
            }

            installConfiguration.IsValid = false;
            installConfiguration.Message = String.Format(CommonStrings.INSTALLATION_FAILED_CAN_NOT_BE_UNINSTALLED, installManifest.DisplayName);
            return installConfiguration;
        }

        #region private methods.

        /// <summary>
        /// Callers treat a null result as meaning no baseline is installed.
        /// </summary>
        private Version GetExistingBaselineVersion(string installDirReferenceCode)
        {
            return _windowsInstallerWrapper.GetInstalledVersion(installDirReferenceCode);
        }

        /// <summary>
        /// The lookup is keyed by product name, not patch Id. A null result means no related patch
        /// was found, and every caller branches on that.
        /// </summary>
        private InstallerEntity GetExistingPatch(string patchProductName)
        {
            return _registryManager.GetRelatedInstallation(patchProductName);
        }

        /// <summary>
        /// Exact ordinal match of the Ids. existingPatch must be non-null, and every caller checks
        /// this first.
        /// </summary>
        private bool CurrentPatchIsInstalled(InstallerEntity existingPatch, string currentPatchId)
        {
            return existingPatch.Id.Equals(currentPatchId);
        }

        /// <summary>
        /// This compares raw version text, not parsed Version values.
        /// </summary>
        private bool CurrentPatchVersionIsInstalled(InstallerEntity existingPatch, string currentPatchVersion)
        {
            return existingPatch.Version.Equals(currentPatchVersion);            
        }

        #endregion
    }
}
