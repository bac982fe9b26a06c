// Stand-in for the maker's Garvovex.Sense.Common.Serialization.ContentTypeSerializers: the serializer
// of each content type the service speaks; JSON is handed to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Garvovex.Sense.Common.Serialization
{
    public static class ContentTypeSerializers
    {
        public static readonly JsonContentSerializer JSON = new JsonContentSerializer();
    }

    public class JsonContentSerializer
    {
        public string Serialize<T>(T value)
        {
            return Serialize(value, typeof(T), null);
        }

        public string Serialize<T>(T value, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, typeof(T), settings);
        }

        public string Serialize(object value, Type type, IContractResolver contractResolver)
        {
            var settings = new JsonSerializerSettings();
            if (contractResolver != null)
            {
                settings.ContractResolver = contractResolver;
            }
            return JsonConvert.SerializeObject(value, type, settings);
        }

        public T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
