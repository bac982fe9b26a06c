/*
 * JSON shape of a subscription request carrying an action, an entity type name and a sender; Order
 * fixes the sequence in which the three keys are written.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using Newtonsoft.Json;
   using global::Repository.Domain.Model;

   public class ChangeNotificationSubscription
   {
      [JsonProperty(PropertyName = "actionType", Order = 1)]
      public ChangeNotificationActionType ActionType { get; set; }

      [JsonProperty(PropertyName = "entitytype", Order = 2)]
      public string TypeName { get; set; }

      [JsonProperty(PropertyName = "senderid", Order = 3)]
      public Guid SenderID { get; set; }
   }
}
