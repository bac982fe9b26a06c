/*
 * Plain data holders for user-directory settings. One holds localized name and category text. The
 * others hold property metadata: description, type, default, secret and optional flags, and an
 * optional numeric range. The large-string variant adds an integer _multiline value. No logic or
 * validation is done here.
 */
using Garvovex.Sense.Common.Serialization;
using Newtonsoft.Json;
using Repository.Core.Exceptions;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource
{
    public class UserDirectorySettingLocalized
    {
        public string _localizedName { get; set; }

        public string _localizedCategory { get; set; }   
    }

    public class UserDirectorySettingProperties
    {
        public string _description { get; set; }

        public string _type { get; set; }

        public string _default { get; set; }

        public bool _secret { get; set; }

        /// <summary>
        /// Holds a reference that may be null. Nothing in these classes creates or checks it.
        /// </summary>
        public UserDirectorySettingPropertyRange _range { get; set; }

        public bool _optional { get; set; }
    }

    public class UserDirectorySettingPropertyLargeString : UserDirectorySettingProperties
    {
        public int _multiline { get; set; }
    }
}
