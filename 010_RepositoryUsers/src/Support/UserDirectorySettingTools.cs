/*
 * Converts user-directory settings between the stored model and the connector's UdcSetting form,
 * and compares the two. A null input list gives an empty result rather than null. Secret settings
 * keep their value in SecretValue and other settings keep it in Value, with both directions
 * following that split. The equality check converts the stored side and matches by name.
 */
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;

namespace Repository.Users.Support
{
    public class UserDirectorySettingTools : IUserDirectorySettingTools
    {
        public IList<UdcSetting> GetSettingsExternal(UserDirectory userDirectory)
        {
            return ConvertSettingsToExternal(userDirectory.Settings);
        }

        public IList<UdcSetting> ConvertSettingsToExternal(IList<UserDirectorySettings> settings)
        {
            var udcSettings = new List<UdcSetting>();
            if (settings == null)
                return udcSettings;

            foreach (var userDirectorySettings in settings)
            {
                // Enum types are cast by numeric value; the value sent out is SecretValue when it
                // is non-empty, otherwise Value.
                udcSettings.Add(new UdcSetting(userDirectorySettings.Category, userDirectorySettings.Name, userDirectorySettings.Secret, (SettingType)userDirectorySettings.UserDirectorySettingType,
                    string.IsNullOrEmpty(userDirectorySettings.SecretValue) ? userDirectorySettings.Value : userDirectorySettings.SecretValue, true));
            }

            return udcSettings;
        }

        public IList<UserDirectorySettings> CreateSettingsFromExternal(IList<UdcSetting> udcSettings)
        {
            var settings = new List<UserDirectorySettings>();
            if (udcSettings == null)
                return settings;

            foreach (var udcSetting in udcSettings)
            {
                var newSetting = new UserDirectorySettings
                {
                    Category = udcSetting.DefaultCategory,
                    Name = udcSetting.IdName,
                    UserDirectorySettingType = (UserDirectorySettingTypeEnum)udcSetting.Type,
                    Secret = udcSetting.Secret
                };
                // Mirrors the outbound conversion: secret settings fill only SecretValue and
                // others fill only Value.
                if (udcSetting.Secret)
                    newSetting.SecretValue = udcSetting.Value;
                else
                    newSetting.Value = udcSetting.Value;
                settings.Add(newSetting);
            }

            return settings;
        }

        public bool AreSettingValuesEqual(IEnumerable<UdcSetting> externalConfiguration, IList<UserDirectorySettings> dbSettings)
        {
            // Keyed by IdName, which comes from the stored Name; duplicate stored names make
            // ToDictionary throw.
            var dbUdcConfig = ConvertSettingsToExternal(dbSettings).ToDictionary(dbs => dbs.IdName);
            var extConfig = externalConfiguration.ToList();
            // Equal only when counts match and every external IdName exists with an ordinally
            // equal Value; e.g. stored {A=1,B=2} against external {A=1,B=3} is false.
            return dbUdcConfig.Count == extConfig.Count && extConfig.All(udcs =>
            {
                var id = udcs.IdName;
                return dbUdcConfig.ContainsKey(id) && string.Equals(dbUdcConfig[id].Value, udcs.Value);
            });
        }
    }
}
