/*
 * Walks an InstallValidator through a patch's life on Mono's file-based registry. With no baseline
 * product registered, the install is refused; once the baseline key is written with the baseline
 * version, the install is allowed. After the patch registers itself, a plain install is refused,
 * the UI path offers uninstall, and uninstall validates.
 */
using System;
using System.IO;
using Garvovex.Installer.Domain;
using Garvovex.Installer.Domain.Entity;
using Garvovex.Installer.Utility.FileSystem;
using Garvovex.Installer.Utility.Registration;
using Microsoft.Win32;
using Xunit;

namespace Installer.Tests
{
    public class InstallValidatorTests
    {
        [Fact]
        public void InstallIsRefusedWithoutBaselineAllowedWithItAndTurnsIntoUninstallOnceRegistered()
        {
            // Mono keeps the registry in files; point it at a fresh folder before the first use.
            var registry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry");
            // Removes a registry left by an earlier run, so every run starts with no baseline and
            // no registered patch.
            if (Directory.Exists(registry)) Directory.Delete(registry, true);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall").Close();
            var manifest = new InstallManifest
            {
                Id = "{11111111-2222-3333-4444-555555555555}", ProductName = "Product Patch 1", InstallDirReferenceCode = "{AAAAAAAA-0000-0000-0000-000000000000}",
                BaselineVersion = "2.0.0", Version = "2.0.1", DisplayName = "Product 2.0 Patch 1", BaselineDisplayName = "Product 2.0"
            };
            var registryManager = new RegistryManager();
            var validator = new InstallValidator(new WindowsInstallerWrapper(), registryManager, new FileSystemManager());

            var refused = validator.ValidateInstall(manifest);
            Assert.False(refused.IsValid);
            // The message names the patch by DisplayName and the missing product by
            // BaselineDisplayName.
            Assert.Equal("Product 2.0 Patch 1 can not be installed because Product 2.0 is not installed.", refused.Message);

            // The baseline is looked up under the key named by InstallDirReferenceCode, and its
            // DisplayVersion matches BaselineVersion 2.0.0.
            using (var baseline = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + manifest.InstallDirReferenceCode))
                baseline.SetValue("DisplayVersion", "2.0.0");
            var allowed = validator.ValidateInstall(manifest);
            Assert.True(allowed.IsValid);
            Assert.Equal(InstallOperation.Install, allowed.InstallOperation);

            // Registers the patch under the manifest's Id, using its version and display names;
            // the registration must succeed for the checks below.
            Assert.True(registryManager.RegisterInstallation(new InstallationFile { Name = "patch.exe", ProductVersion = "2.0.1", CompanyName = "Maker", Size = 10 },
                manifest.ProductName, manifest.Id, "{BBBBBBBB-0000-0000-0000-000000000000}", manifest.Version, manifest.DisplayName, manifest.BaselineDisplayName));
            // A product that is already registered cannot be installed again, but the UI
            // validation turns the same manifest into an uninstall.
            Assert.False(validator.ValidateInstall(manifest).IsValid);
            var ui = validator.ValidateUiInstall(manifest);
            Assert.True(ui.IsValid);
            Assert.Equal(InstallOperation.Uninstall, ui.InstallOperation);
            Assert.True(validator.ValidateUninstall(manifest).IsValid);
        }
    }
}
