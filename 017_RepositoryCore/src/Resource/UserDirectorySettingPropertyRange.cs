/*
 * Integer _min and _max bounds, held by UserDirectorySettingProperties through its _range
 * property.
 */
using Garvovex.Sense.Common.Serialization;
using Newtonsoft.Json;
using Repository.Core.Exceptions;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Resource
{
    public class UserDirectorySettingPropertyRange
    {
        public int _max { get; set; }

        public int _min { get; set; }   
    }
}
