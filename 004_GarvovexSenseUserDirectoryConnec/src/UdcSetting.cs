/*
 * Defines the value types a setting may take, with alias names, and a setting that holds an id, a
 * secret flag, culture-dependent category and name lookups, and a string value. Each assignment to
 * Value, including the default given to the constructor, is checked against Type before it is
 * stored. Category and name are resolved on each read by calling the stored function with a
 * culture, by default the thread's current UI culture.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Garvovex.Sense.UserDirectoryConnector
{
    public enum SettingType
    {
        // IMPORTANT: Always add the entries in the end of the enum - else we must update Portal!

        String,
        Int,
        Bool,
        LargeString,

        // Other names callers use for the same four types
        STRING = String,
        Text = String,
        TEXTBOX = String,
        INT = Int,
        Integer = Int,
        Number = Int,
        NUMERIC = Int,
        BOOL = Bool,
        Boolean = Bool,
        Choice = Bool,
        LARGESTRING = LargeString,
        Property = LargeString,
        Code = LargeString
    }

    public class UdcSetting
    {
        // English is used as backup in case localizer is missing some fields
        internal static readonly CultureInfo _defaultCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Stored as functions of culture so the text is produced on each read rather than fixed
        /// when the setting is built.
        /// </summary>
        private readonly Func<CultureInfo, string> _localizeCategory;
        private readonly Func<CultureInfo, string> _localizeName;

        private string _value;

        // Used in JSON as unique ID for settings
        public string IdName { get; private set; }
        public string DefaultCategory
        {
            get
            {
                // Reads the category under en-US by swapping the thread's UI culture around
                // LocalizedCategory, then puts the caller's culture back.
                CultureInfo prevCulture = Thread.CurrentThread.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = _defaultCulture;

                string name = LocalizedCategory;

                // Restore the thread culture
                Thread.CurrentThread.CurrentUICulture = prevCulture;
                return name;
            }
        }
        public SettingType Type { get; private set; }
        public bool Secret { get; private set; } // Do not return clear text through API
        public string Value
        {
            get { return _value; }
            set
            {
                switch (Type)
                {
                    case SettingType.Int:
                        int valueAsInt;
                        // Blank or whitespace values pass for Int; for example "42" is stored,
                        // while "4.2" throws.
                        bool isOk = string.IsNullOrWhiteSpace(value) || int.TryParse(value, out valueAsInt);
                        if (!isOk) throw new ArgumentException("Value " + value + " not a proper int for setting <" + IdName + ">");
                        break;

                    case SettingType.Bool:
                        bool valueAsBool;
                        // bool.TryParse takes "true" or "False" in any letter case but rejects
                        // "1", empty and null, so a Bool setting cannot be left blank.
                        bool isOkBool = bool.TryParse(value, out valueAsBool);
                        if (!isOkBool) throw new ArgumentException("Value " + value + " not a proper bool setting for <" + IdName + ">");
                        break;

                    default:
                        break;
                }
                // Reached only when validation passed; String and LargeString values are stored
                // unchecked.
                _value = value;
            }
        }

        private string Localize(Func<CultureInfo, string> localizeFunc)
        {
            CultureInfo activeCulture = Thread.CurrentThread.CurrentUICulture;
            return localizeFunc(activeCulture);
        }

        public string LocalizedName
        {
            get { return Localize(_localizeName); }
        }
        public string LocalizedCategory
        {
            get { return Localize(_localizeCategory); }
        }

        public string GetLocalizedName(CultureInfo culture)
        {
            return _localizeName(culture);
        }

        public string GetLocalizedCategory(CultureInfo culture)
        {
            return _localizeCategory(culture);
        }

        public bool IsOptional { get; private set; } // For temporarely disabled settings

        public static implicit operator string(UdcSetting setting)
        {
            return setting.Value;
        }

        public override string ToString()
        {
            // Returns the setting through the implicit conversion above, so the result is Value,
            // possibly null.
            return this;
        }

        public UdcSetting(string idName, Func<CultureInfo, string> localizeCategory,
            Func<CultureInfo, string> localizeName, bool valueProtected, SettingType valueFormat, string defaultValue,
            bool isOptional = true)
        {
            _localizeCategory = localizeCategory;
            _localizeName = localizeName;
            IdName = idName;
            // Type is set before Value so the setter validates the default against the right type;
            // an invalid default makes the constructor throw ArgumentException.
            Type = valueFormat;
            Secret = valueProtected;
            Value = defaultValue;
            IsOptional = isOptional;
        }

        /// <summary>
        /// Wraps the fixed strings in functions that ignore culture; name serves as both the id and
        /// the displayed name.
        /// </summary>
        public UdcSetting(string category, string name, bool secret, SettingType type, string defaultValue, bool isOptional = true)
            : this(name, _ => category, _ => name, secret, type, defaultValue, isOptional)
        {}

        /// <summary>
        /// Named-argument form: only name, category and label are required.
        /// </summary>
        public UdcSetting(string name, Func<CultureInfo, string> category, Func<CultureInfo, string> label,
            string Value = "", bool isPassword = false, SettingType settingType = SettingType.String)
            : this(name, category, label, isPassword, settingType, Value)
        {}

    }
}
