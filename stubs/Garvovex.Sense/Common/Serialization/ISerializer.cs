// Stand-in for the maker's Garvovex.Sense.Common.Serialization.ISerializer: turns an exception's data object into
// the text of an error reply (BackendException.Serialize uses JSON when none is given).
using Newtonsoft.Json;

namespace Garvovex.Sense.Common.Serialization
{
    public interface ISerializer
    {
        string Serialize(object value);

        string Serialize(object value, JsonSerializerSettings settings);

        T Deserialize<T>(string text);

        T Deserialize<T>(string text, JsonSerializerSettings settings);
    }
}
