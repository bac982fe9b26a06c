using System;
using System.Collections.Generic;
using Garvovex.Installer.Actions.FileActions;

namespace Garvovex.Installer.Domain.Entity
{
    /// <summary>
    /// Contains the products configurations, one instance of this class is equivalent to a Product 
    /// or Feature
    /// </summary>
    public class InstallManifest
    {
        /// <summary>
        /// The product Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///  The Install dir Reference Code, used to know the InstallDir of each product.
        /// </summary>
        public string InstallDirReferenceCode { get; set; }

        /// <summary>
        /// The ProductName, including Patch version
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Used to know the Patch upgrade code to Uninstall previuos Patch of .msp
        /// </summary>
        public string BundleUpgradeCode { get; set; }

        /// <summary>
        /// Used to know the Patch upgrade code to Baseline Uninstall previuos Patch of .msp
        /// </summary>
        public string BaselineVersion { get; set; }

        /// <summary>
        /// The Product version, only used in Uninstall product
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The DisplayName, excluding the Patch version
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// The DisplayName of the product without Patch version
        /// </summary>
        public string BaselineDisplayName { get; set; }

        /// <summary>
        /// The ProductBaseName, needed to know the InstallDir for products of version 11, or products with PRODUCT_BASE_NAME under ModuleSetupRefrence
        /// </summary>
        public string ProductBaseName { get; set; }

        /// <summary>
        /// Contains all Files to be copied on a product installation
        /// </summary>
        public List<FileAction> FileActions { get; set; }

        /// <summary>
        /// The serices that must be installed
        /// </summary>
        public List<ServiceEntity> Services { get; set; }

        /// <summary>
        /// An StaticFolders will be removed in a product uninstallation.
        /// </summary>
        public List<StaticFolderEntity> StaticFolders { get; set; }
    }
}
