using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.UserDirectoryConnector;

using Repository.Domain.Model;

namespace Repository.Users.Support
{
    /// <summary>
    /// Converts user directory settings between the repository database form and the UdcSetting
    /// form used in IPC requests, and compares the two forms. Callers use the comparison to tell
    /// whether stored settings differ from an external configuration. Implementations supply only
    /// the conversion rules; the interface itself fixes no ordering or duplicate handling between
    /// the two lists.
    /// </summary>
    public interface IUserDirectorySettingTools
    {
        /// <summary>
        /// Gets the settings as a list of <see cref="UdcSetting"/>.
        /// <para>Use to send to IPC request.</para>
        /// </summary>
        /// <param name="userDirectory">The user directory.</param>
        /// <returns>IList{UdcSetting}.</returns>
        IList<UdcSetting> GetSettingsExternal(UserDirectory userDirectory);

        /// <summary>
        /// Converts the database repository settings to a list of <see cref="UdcSetting"/>.
        /// <para>Use to send to IPC request.</para>
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>IList{UdcSetting}.</returns>
        IList<UdcSetting> ConvertSettingsToExternal(IList<UserDirectorySettings> settings);

        /// <summary>
        /// Creates the repository database directory settings from the IPC UdcSetting list.
        /// </summary>
        /// <param name="udcSettings">The UDC settings.</param>
        /// <returns>IList{UserDirectorySettings}.</returns>
        IList<UserDirectorySettings> CreateSettingsFromExternal(IList<UdcSetting> udcSettings);

        /// <summary>
        /// Determines whether setting values are equal.
        /// </summary>
        /// <param name="externalConfiguration">The settings.</param>
        /// <param name="dbSettings">The db settings.</param>
        /// <returns><c>true</c> if values are equal; otherwise, <c>false</c>.</returns>
        bool AreSettingValuesEqual(IEnumerable<UdcSetting> externalConfiguration, IList<UserDirectorySettings> dbSettings);
    }
}
