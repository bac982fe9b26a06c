namespace Repository.Core.Seeding.Support
{
    /// <summary>
    /// Provides an interface for the AppInstallerPreconditionsUtil class.
    /// </summary>
    public interface IAppInstallerPreconditionsUtil
    {
        /// <summary>
        /// Determines whether [are default applications installed] [the specified version].
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        bool AreDefaultAppsInstalled(string version);

        /// <summary>
        /// Determines whether this instance is engine running.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is engine running; otherwise, <c>false</c>.
        /// </returns>
        bool IsEngineRunning();

        /// <summary>
        /// Determines whether this instance is migration service running.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is migration service running; otherwise, <c>false</c>.
        /// </returns>
        bool IsMigrationServiceRunning();

        /// <summary>
        /// Determines whether [is default apps migration done].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is default apps migration done]; otherwise, <c>false</c>.
        /// </returns>
        bool IsDefaultAppsMigrationDone();

        /// <summary>
        /// Determines whether [is default apps enabled].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is default apps enabled]; otherwise, <c>false</c>.
        /// </returns>
        bool IsDefaultAppsEnabled();

    }
}
