/*
 * Turns a JSON change notification back into a ChangeInfo. CanWrite is false, so Json.NET never
 * calls WriteJson and writes with its default handling. ReadJson loads the whole object into a
 * token tree, then reads each lowercase key by name.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using System.Collections.Generic;
   using System.Linq;

   using Newtonsoft.Json;
   using Newtonsoft.Json.Linq;

   using global::Repository.Domain;
   using global::Repository.Domain.Model;

   [JsonConverter(typeof(ChangeInfo))]
   public class ChangeInfoJsonConverter : JsonConverter
   {
      public override bool CanWrite => false;

      public override bool CanRead => true;

      public override bool CanConvert(Type objectType)
      {
         return objectType == typeof(ChangeInfo);
      }

      public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
      {
      }

      public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
      {
         var documentToken = JToken.ReadFrom(reader);

         // The entity type is found by an exact, case-sensitive match on class name. An unknown
         // name gives a null entity type, and two registered classes with that name make
         // SingleOrDefault throw.
         var entityType = ModelRegistry.ModelClasses.SingleOrDefault(
            x => x.Name == documentToken["entitytype"].ToString());

         // A missing changedproperties key yields an empty set instead of null.
         var changedProperties = documentToken["changedproperties"] != null
            ? documentToken["changedproperties"].ToObject<HashSet<string>>()
            : new HashSet<string>();

         // Only changedproperties and originatorcontextid may be absent; every other key is
         // dereferenced directly.
         var changeInfo = new ChangeInfo(
            documentToken["changeid"].ToObject<Guid>(),
            documentToken["changetype"].ToObject<ChangeType>(),
            entityType,
            documentToken["entityid"].ToObject<Guid>(),
            changedProperties,
            documentToken["time"].ToObject<DateTime>())
         {
            SenderID = documentToken["senderid"].ToObject<Guid>(),
            EntityCreatedDate = documentToken["entitycreateddate"].ToObject<DateTime>(),
            EntityModifiedDate = documentToken["entitymodifieddate"].ToObject<DateTime>(),
            EntityImpactSecurityAccess = documentToken["entityimpactsecurityaccess"].ToObject<bool>(),
            EntityPropertyValues = ((JObject)documentToken["entitypropertyvalues"]).ToDictionary<KeyValuePair<string, JToken>, string, object>(x => x.Key, x => x.Value),
            OriginatorNodeID = documentToken["originatornodeid"].ToObject<Guid>(),
            OriginatorHostName = documentToken["originatorhostname"].ToObject<string>(),
            OriginatorContextID = documentToken["originatorcontextid"]?.ToObject<string>()
         };

         return changeInfo;
      }
   }
}
