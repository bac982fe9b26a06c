namespace Garvovex.Installer.Localization
{
    /// <summary>
    /// Texts shown by the installer; the validators format the {n} places with display names.
    /// </summary>
    public static class CommonStrings
    {
        /// <summary>
        /// {1} is the item being installed and {0} the one it needs, so arguments go in that order.
        /// </summary>
        public const string INSTALLATION_FAILED_CAN_NOT_BE_INSTALLED_NO_BASELINE = "{1} can not be installed because {0} is not installed.";
        public const string INSTALLATION_FAILED_PACKAGE_CACHE_EXISTS_REBOOT = "The installation failed because a Package Cache entry for this patch still exists. Reboot the machine and try again.";
        public const string INSTALLATION_FAILED_CURRENT_PATCH_VERSION_ALREADY_INSTALLED = "The installation failed because this patch version is already installed.";
        public const string INSTALLATION_FAILED_NEWER_PATCH_ALREADY_INSTALLED = "The installation failed because a newer patch than {0} is already installed.";
        public const string INSTALLATION_FAILED_CURRENT_PATCH_ALREADY_INSTALLED = "The installation failed because {0} is already installed.";
        public const string INSTALLATION_FAILED_CAN_NOT_BE_UNINSTALLED = "{0} can not be uninstalled because it is not installed.";
        public const string PREREQUISITE_ERROR_SERVICE_DISABLED = "The service {0} is disabled.";
        /// <summary>
        /// {0} takes one of the display names below.
        /// </summary>
        public const string PREREQUISITE_WARNING_PROCESSES = "{0} is running. Close it before you continue.";
        /// <summary>
        /// Display names for the {0} of PREREQUISITE_WARNING_PROCESSES; the constant names follow
        /// process names.
        /// </summary>
        public const string procexp64 = "Process Explorer";
        public const string mmc = "Microsoft Management Console";
        public const string Taskmgr = "Task Manager";
    }
}
