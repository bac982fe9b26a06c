// Stand-in for the maker's Garvovex.Sense.Common.Serialization.JSONSerializer: the ISerializer for JSON, handed to
// Newtonsoft.Json (the caller's settings or contract resolver where given).
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Serialization
{
    public class JSONSerializer : ISerializer
    {
        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public string Serialize(object value, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public string Serialize(object value, Type type, IContractResolver contractResolver)
        {
            return JsonConvert.SerializeObject(value, type, new JsonSerializerSettings { ContractResolver = contractResolver ?? new DefaultContractResolver() });
        }

        public T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }

        public T Deserialize<T>(string text, JsonSerializerSettings settings)
        {
            return JsonConvert.DeserializeObject<T>(text, settings);
        }
    }
}
