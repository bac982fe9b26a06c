// Stand-in for the maker's Garvovex.Sense.Common.Configuration.IAppSettingsUtil/AppSettingsUtil: typed reads of the
// program's appSettings (Repository.exe.config), with the caller's default for a key that is absent or unreadable.
using System;
using System.ComponentModel;
using System.Configuration;

namespace Garvovex.Sense.Common.Configuration
{
    public interface IAppSettingsUtil
    {
        T GetValue<T>(string key, T defaultValue);
    }

    public class AppSettingsUtil : IAppSettingsUtil
    {
        public T GetValue<T>(string key, T defaultValue)
        {
            var text = ConfigurationManager.AppSettings[key];
            if (text == null)
            {
                return defaultValue;
            }
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException)
            {
                return defaultValue;
            }
        }
    }
}
