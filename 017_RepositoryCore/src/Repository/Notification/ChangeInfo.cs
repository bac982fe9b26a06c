/*
 * Describes one repository entity change so it can be handled locally and sent between nodes as
 * JSON. The full constructor takes the entity plus its old and new column values and builds a
 * private per-property diff. From that diff it derives the public names of changed properties and
 * whether the change affects security access. It also copies a few type-specific entity values
 * into a lower-cased key map that readers query by name. The Originator members and SenderID are
 * filled in afterwards by whoever sends or forwards the change.
 */
using Newtonsoft.Json;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Extensions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QRS = Repository.Localization.QRS;

namespace Repository.Core.Repository.Notification
{
    /// <summary>
    /// The type is carried as a Type object; only its simple Name goes into the JSON (TypeName),
    /// and EntityType itself is excluded from it.
    /// </summary>
    [DebuggerDisplay("ChangeInfo: {ChangeType} {EntityType.Name}, ID={EntityID}")]
    public class ChangeInfo
    {
        /// <summary>
        /// Keys for EntityPropertyValues, lower-cased so lookups through HasEntityPropertyValue and
        /// GetEntityPropertyValue match whatever casing the caller uses.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Built from nameof, so this key is "app" + "." + "id", giving "app.id".
            /// </summary>
            public static readonly string AppComponent_AppId = (nameof(IAppComponent.App) + "." + nameof(AbstractRepositoryObject.ID)).ToLowerInvariant();

            public static readonly string AppObject_EngineObjectId = nameof(AppObject.EngineObjectId).ToLowerInvariant();
            public static readonly string AppObject_EngineObjectType = nameof(AppObject.EngineObjectType).ToLowerInvariant();

            public static readonly string ServiceStatus_ServerNodeConfigurationId = (nameof(ServiceStatus.ServerNodeConfiguration) + "." + nameof(AbstractRepositoryObject.ID)).ToLowerInvariant();
            public static readonly string ServiceStatus_ServiceType = nameof(ServiceStatus.ServiceType).ToLowerInvariant();
            public static readonly string ServiceStatus_ServiceState = nameof(ServiceStatus.ServiceState).ToLowerInvariant();
        }

        /// <summary>
        /// Same as the entity-based constructor, but replaces the Time that the base constructor
        /// set to DateTime.UtcNow with the given time.
        /// </summary>
        public ChangeInfo(ChangeType changeType, Type entityType, IPersistableObject entity, IDictionary<string, string> oldValues, IDictionary<string, string> newValues, DateTime time)
            : this(changeType, entityType, entity, oldValues, newValues)
        {
            Time = time;
        }
        /// <summary>
        /// The order of steps matters. The flag is first copied from the entity, so the later diff
        /// pass can only raise it to true. The diff must be built before changed properties are
        /// derived from it.
        /// </summary>
        public ChangeInfo(ChangeType changeType, Type entityType, IPersistableObject entity, IDictionary<string, string> oldValues, IDictionary<string, string> newValues)
            : this(changeType, entityType, entity.ID)
        {
            EntityCreatedDate = entity.CreatedDate;
            EntityModifiedDate = entity.ModifiedDate;
            EntityImpactSecurityAccess = entity.ImpactSecurityAccess;

            SetEntityPropertyValues(entity);
            CreateModelDiff(changeType, oldValues, newValues);
            SetChangedPropertiesAndUpdateImpactSecurityAccess();
        }

        /// <summary>
        /// Rebuilds a change from stored parts: it keeps the given ID and time and uses the given
        /// set as ChangedProperties, with no diff and no entity values.
        /// </summary>
        public ChangeInfo(Guid changeID, ChangeType changeType, Type entityType, Guid entityID, HashSet<string> changeProperties, DateTime time)
            : this(changeType, entityType, entityID)
        {
            ChangeID = changeID;
            Time = time;
            ChangedProperties = changeProperties;
        }

        /// <summary>
        /// Base constructor that every other constructor chains to; it gives each change a fresh ID
        /// and the current UTC time, and empty collections so later steps can add without null
        /// checks.
        /// </summary>
        public ChangeInfo(ChangeType changeType, Type entityType, Guid entityID)
        {
            ChangeID = Guid.NewGuid();
            ChangeType = changeType;
            EntityType = entityType;
            EntityID = entityID;
            EntityPropertyValues = new Dictionary<string, object>();
            Time = DateTime.UtcNow;
            DbModelDiff = new ModelObjectDiff();
            ChangedProperties = new HashSet<string>();
        }

        [JsonProperty(PropertyName = "changeid")]
        public Guid ChangeID { get; private set; }

        [JsonProperty(PropertyName = "changetype")]
        public ChangeType ChangeType { get; private set; }
        [JsonIgnore]
        public Type EntityType { get; }
        [JsonProperty(PropertyName = "entitytype")]
        public string TypeName => this.EntityType.Name;

        [JsonProperty(PropertyName = "entityid")]
        public Guid EntityID { get; private set; }

        [JsonProperty(PropertyName = "entitycreateddate")]
        public DateTime EntityCreatedDate { get; set; }

        [JsonProperty(PropertyName = "entitymodifieddate")]
        public DateTime EntityModifiedDate { get; set; }

        [JsonProperty(PropertyName = "entityimpactsecurityaccess")]
        public bool EntityImpactSecurityAccess { get; set; }

        [JsonProperty(PropertyName = "entitypropertyvalues")]
        public IDictionary<string, object> EntityPropertyValues { get; set; }

        /// <summary>
        /// Private and without a JsonProperty attribute, so the raw diff stays on the creating
        /// side; only ChangedProperties carries its result across.
        /// </summary>
        private ModelObjectDiff DbModelDiff { get; }

        [JsonProperty(PropertyName = "changedproperties")]
        public HashSet<string> ChangedProperties { get; set; }

        [JsonProperty(PropertyName = "time")]
        public DateTime Time { get; set; }

        [JsonProperty(PropertyName = "senderid")]
        public Guid SenderID { get; set; }

        #region Originator
        /// <summary>
        /// Node id of the message originator
        /// </summary>
        [JsonProperty(PropertyName = "originatornodeid")]
        public Guid OriginatorNodeID { get; set; }

        /// <summary>
        /// Node hostname of the message originator
        /// </summary>
        [JsonProperty(PropertyName = "originatorhostname")]
        public string OriginatorHostName { get; set; }

        /// <summary>
        /// ContextID of the message originator
        /// </summary>
        [JsonProperty(PropertyName = "originatorcontextid")]
        public string OriginatorContextID { get; set; }
        #endregion

        /// <summary>
        /// Lower-cases the given name because every key in EntityPropertyValues is stored in lower
        /// case.
        /// </summary>
        public bool HasEntityPropertyValue(string propertyName)
        {
            return EntityPropertyValues.ContainsKey(propertyName.ToLowerInvariant());
        }

        /// <summary>
        /// Returns defaultValue when the key is absent, not when the stored value is null.
        /// </summary>
        public T GetEntityPropertyValue<T>(string propertyName, T defaultValue = default(T))
        {
            if (!HasEntityPropertyValue(propertyName))
            {
                return defaultValue;
            }

            var value = this.EntityPropertyValues[propertyName.ToLowerInvariant()];
            if (value is Newtonsoft.Json.Linq.JToken jToken) //Newtonsoft.JSON deserialize values to actual type during de-seralization, but more complex object such as enum it deserialize to JToken.
            {
                return jToken.ToObject<T>();
            }

            // A direct cast, so a stored value whose runtime type is not T, such as a boxed int
            // read as long, throws InvalidCastException.
            return (T)value;
        }

        /// <summary>
        /// Attempts to get the value corresponding to the key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName">The key of the value to get.</param>
        /// <param name="propertyValue">When this method returns, contains the value  of the specified key, if the key is found; otherwise, <typeparamref name="T"/>.</param>
        /// <param name="defaultValue">The default value, if this key is not found. If omitted, returns default of <typeparamref name="T"/> </param>
        /// <returns>true if the <see cref="EntityPropertyValues"/> contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetEntityPropertyValue<T>(string propertyName, out T propertyValue, T defaultValue = default(T))
        {
            // propertyValue holds defaultValue when the key is missing, and the return value tells
            // the two cases apart.
            propertyValue = GetEntityPropertyValue(propertyName, defaultValue);
            return HasEntityPropertyValue(propertyName);
        }

        public bool PropertyChanged(string propertyName)
        {
            // Case-insensitive, so "name" matches a changed property recorded as "Name".
            return ChangedProperties.Any(x => x.Equals(propertyName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when some changed property is neither one of the given names nor ModifiedByUserName
        /// or ModifiedDate. Example: ChangedProperties {"Name","ModifiedDate"} with argument "Name"
        /// leaves nothing, so the result is false.
        /// </summary>
        public bool PropertyOtherThanChanged(params string[] propertyNames)
        {
            var exceptProperties = propertyNames.Union(_modifiedPropertyNames, StringComparer.OrdinalIgnoreCase);
            return ChangedProperties.Except(exceptProperties, StringComparer.OrdinalIgnoreCase).Any();
        }

        /// <summary>
        /// A null node gives Guid.Empty and a null host name; the method returns the same instance
        /// so it can be chained after construction.
        /// </summary>
        public ChangeInfo WithOriginator(ServerNodeConfiguration node, string originatorContextId)
        {
            OriginatorNodeID = node?.ID ?? Guid.Empty;
            OriginatorHostName = node?.HostName;
            OriginatorContextID = originatorContextId;

            return this;
        }

        /// <summary>
        /// The checks are not exclusive: an entity that is several of these types gets the keys of
        /// each. A missing App or ServerNodeConfiguration is stored as Guid.Empty.
        /// </summary>
        private void SetEntityPropertyValues(IPersistableObject entity)
        {
            if (entity is IAppComponent appComponent)
            {
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.AppComponent_AppId, appComponent.App?.ID ?? Guid.Empty);
            }
            if (entity is AppObject appObject)
            {
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.AppObject_EngineObjectId, appObject.EngineObjectId);
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.AppObject_EngineObjectType, appObject.EngineObjectType);
            }
            if (entity is ServiceStatus serviceStatus)
            {
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.ServiceStatus_ServerNodeConfigurationId, serviceStatus.ServerNodeConfiguration?.ID ?? Guid.Empty);
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.ServiceStatus_ServiceType, serviceStatus.ServiceType);
                EntityPropertyValues.Add(ChangeInfo.PropertyNames.ServiceStatus_ServiceState, serviceStatus.ServiceState);
            }
        }

        /// <summary>
        /// Pairs old and new values per column into DbModelDiff. If either map is null, the diff
        /// stays empty, so SetChangedPropertiesAndUpdateImpactSecurityAccess later finds nothing to
        /// mark.
        /// </summary>
        private void CreateModelDiff(ChangeType changeType, IDictionary<string, string> oldValues, IDictionary<string, string> newValues)
        {
            if (newValues == null || oldValues == null)
            {
                return;
            }
            // A delete with no new values records every old value against an empty string.
            if (newValues.Count == 0 && changeType == ChangeType.Delete)
            {
                foreach (var oldValue in oldValues)
                {
                    DbModelDiff.Add(oldValue.Key, new PropertyValues<string>(oldValue.Value, string.Empty));
                }
            }
            else
            {
                // Every old key must also be in newValues, or the indexer's exception becomes an
                // InternalServerError. Each matched key is removed from the caller's newValues, so
                // afterwards it holds only keys that exist on the new side alone.
                foreach (var oldValue in oldValues)
                {
                    string newValue;
                    try
                    {
                        newValue = newValues[oldValue.Key];
                        newValues.Remove(oldValue.Key);
                    }
                    catch
                    {
                        throw BackendException.InternalServerError(() => QRS.repository_core_repository_notification_ChangeNotifier_entity_properties_do_not_match);
                    }

                    DbModelDiff.Add(oldValue.Key, new PropertyValues<string>(oldValue.Value, newValue));
                }

                // Keys found only on the new side are allowed just for Add and are recorded
                // against an empty old value. Example: Update with old {a:1,b:2} and new
                // {a:1,b:3,c:4} throws because c is left over.
                if (newValues.Count > 0)
                {
                    if (changeType != ChangeType.Add)
                    {
                        throw BackendException.InternalServerError(() => QRS.repository_core_repository_notification_ChangeNotifier_entity_properties_do_not_match);
                    }
                    foreach (var newValue in newValues)
                    {
                        DbModelDiff.Add(newValue.Key, new PropertyValues<string>(string.Empty, newValue.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Only entries whose old and new values differ count. A column with no public name is not
        /// listed in ChangedProperties but can still set the security flag. The flag is never reset
        /// to false here.
        /// </summary>
        private void SetChangedPropertiesAndUpdateImpactSecurityAccess()
        {
            var securityAccessPropertyNames = ModelRegistry.GetSecurityAccessiblePropertyNames(EntityType);

            var modelDiffProperties = DbModelDiff.Where(d => d.Value.ValuesDiffer);
            foreach (var modelDiffProperty in modelDiffProperties)
            {
                string propertyName;
                if (ModelRegistry.TryLookupPropertyPublicName(EntityType, modelDiffProperty.Key, out propertyName))
                {
                    ChangedProperties.Add(propertyName);
                }
                // For a delete or for a SystemRule, any differing column marks the change as
                // security-affecting.
                if (ChangeType == ChangeType.Delete || EntityType == typeof(SystemRule))
                {
                    EntityImpactSecurityAccess = true;
                }
                else if (!EntityImpactSecurityAccess && securityAccessPropertyNames.Contains(modelDiffProperty.Key))
                {
                    // Otherwise only a differing column in the type's security-accessible set
                    // raises the flag; once true, the check is skipped for the remaining columns.
                    EntityImpactSecurityAccess = true;
                }
            }
        }

        /// <summary>
        /// Bookkeeping columns that PropertyOtherThanChanged always ignores.
        /// </summary>
        private static readonly string[] _modifiedPropertyNames = new[] { nameof(IPersistableObject.ModifiedByUserName), nameof(IPersistableObject.ModifiedDate) };
    }
}
