/*
 * Describes one scheduled trigger. It holds time zone and daylight-saving handling, start and
 * expiration dates, a schema filter stored as one delimited string, an increment description and
 * option, and links to an operational record and to reload, user-sync and external-program tasks.
 * The Immutable flag makes every setter throw and makes every link getter read from _cache by the
 * matching id field. ToMutable builds an editable copy and also turns each linked object into an
 * editable copy through that object's own ToMutable. Link ids and link objects are separate fields
 * that callers keep in step.
 */
namespace Repository.Domain.Model {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	
    public class InnerSchemaEvent : AbstractRepositoryRootObject {
        public bool Immutable;
        public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
        public System.Guid _id;
        public System.DateTime _createdDate;
        public System.DateTime _modifiedDate;
        public System.String _modifiedByUserName;
        public System.String _timeZone;
        public DaylightSavingTimeEnum _daylightSavingTime;
        public System.DateTime _startDate;
        public System.DateTime _expirationDate;
        /// <summary>
        /// Unlike the other backing fields, this one is private, so outside code reaches it only
        /// through SchemaFilterDescriptionString or the array view.
        /// </summary>
        private System.String _schemaFilterDescription;
        public System.String _incrementDescription;
        public IncrementOptionEnum _incrementOption;
        /// <summary>
        /// Each *Id field pairs with a link property. Frozen instances resolve the link from the
        /// cache by this id, and ToMutable treats Guid.Empty here as no link.
        /// </summary>
        public System.Guid OperationalId;
        public SchemaEventOperational _operational;
        public System.String _name;
        public System.Boolean _enabled;
        public EventTypeEnum _eventType;
        public System.Guid ReloadTaskId;
        public ReloadTask _reloadTask;
        public System.Guid UserSyncTaskId;
        public UserSyncTask _userSyncTask;
        public System.Guid ExternalProgramTaskId;
        public ExternalProgramTask _externalProgramTask;
        public override System.Guid ID {
            get {
                return _id;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "id");
                _id = value;
            }
        }
        public override System.DateTime CreatedDate {
            get {
                return _createdDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "createdDate");
                _createdDate = value;
            }
        }
        public override System.DateTime ModifiedDate {
            get {
                return _modifiedDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "modifiedDate");
                _modifiedDate = value;
            }
        }
        public override System.String ModifiedByUserName {
            get {
                return _modifiedByUserName;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "modifiedByUserName");
                _modifiedByUserName = value;
            }
        }
        public virtual System.String TimeZone {
            get {
                return _timeZone;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "timeZone");
                _timeZone = value;
            }
        }
        public virtual DaylightSavingTimeEnum DaylightSavingTime {
            get {
                return _daylightSavingTime;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "daylightSavingTime");
                _daylightSavingTime = value;
            }
        }
        public virtual System.DateTime StartDate {
            get {
                return _startDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "startDate");
                _startDate = value;
            }
        }
        public virtual System.DateTime ExpirationDate {
            get {
                return _expirationDate;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "expirationDate");
                _expirationDate = value;
            }
        }
        /// <summary>
        /// The stored form of the filter list. It is the only way to write the field, and it holds
        /// the Immutable check for both views.
        /// </summary>
        public System.String SchemaFilterDescriptionString {
            get {
                return _schemaFilterDescription;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "schemaFilterDescription");
                _schemaFilterDescription = value;
            }
        }
        /// <summary>
        /// An array view over the delimited string. Example: the stored string "a:,:b" reads as
        /// ["a","b"]. Setting ["a","","b"] stores "a:,::,:b", which reads back as ["a","b"] because
        /// empty entries are dropped, so a round trip can shorten the array.
        /// </summary>
        public virtual System.String[] SchemaFilterDescription {
            get {
                // The constructor stores a non-null default, so a new instance has a string to
                // split here.
                return SchemaFilterDescriptionString.Split(new [] {":,:"},StringSplitOptions.RemoveEmptyEntries).ToArray();
            }
            set {
                // Writes through SchemaFilterDescriptionString, so a frozen instance throws here
                // as well.
                SchemaFilterDescriptionString = string.Join(":,:",value);
            }
        }
        public virtual System.String IncrementDescription {
            get {
                return _incrementDescription;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "incrementDescription");
                _incrementDescription = value;
            }
        }
        public virtual IncrementOptionEnum IncrementOption {
            get {
                return _incrementOption;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "incrementOption");
                _incrementOption = value;
            }
        }
        /// <summary>
        /// Changes only the id and leaves _operational untouched, so on an editable instance the
        /// object and the id can point at different records. It skips the Immutable check.
        /// </summary>
        public void OperationalIdSetId(System.Guid id)
        {
            if(OperationalId != id)
                 OperationalId = id;
        }		
		
        public virtual SchemaEventOperational Operational {
            get {
				// A frozen instance fetches the operational record by OperationalId on every read,
				// while an editable one returns the field. The reload, user-sync and
				// external-program links below work the same way.
				if (Immutable)
                	return _cache.Get<SchemaEventOperational>(OperationalId);
                return _operational;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "operational");
                _operational = value;
            }
        }
        public virtual System.String Name {
            get {
                return _name;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "name");
                _name = value;
            }
        }
        public virtual System.Boolean Enabled {
            get {
                return _enabled;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "enabled");
                _enabled = value;
            }
        }
        public virtual EventTypeEnum EventType {
            get {
                return _eventType;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "eventType");
                _eventType = value;
            }
        }
        public void ReloadTaskIdSetId(System.Guid id)
        {
            if(ReloadTaskId != id)
                 ReloadTaskId = id;
        }		
		
        public virtual ReloadTask ReloadTask {
            get {
				if (Immutable)
                	return _cache.Get<ReloadTask>(ReloadTaskId);
                return _reloadTask;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "reloadTask");
                _reloadTask = value;
            }
        }
        public void UserSyncTaskIdSetId(System.Guid id)
        {
            if(UserSyncTaskId != id)
                 UserSyncTaskId = id;
        }		
		
        public virtual UserSyncTask UserSyncTask {
            get {
				if (Immutable)
                	return _cache.Get<UserSyncTask>(UserSyncTaskId);
                return _userSyncTask;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "userSyncTask");
                _userSyncTask = value;
            }
        }
        public void ExternalProgramTaskIdSetId(System.Guid id)
        {
            if(ExternalProgramTaskId != id)
                 ExternalProgramTaskId = id;
        }		
		
        public virtual ExternalProgramTask ExternalProgramTask {
            get {
				if (Immutable)
                	return _cache.Get<ExternalProgramTask>(ExternalProgramTaskId);
                return _externalProgramTask;
            }
            set {
                if (Immutable)
                    throw InMemorySetException("SchemaEvent", "externalProgramTask");
                _externalProgramTask = value;
            }
        }
        /// <summary>
        /// New events get the "UTC" time zone, observed daylight saving, SQLMinValue start and
        /// expiration dates, one filter entry, the increment "0 0 0 0" with option once, an empty
        /// name and Enabled set to true. EventType and all links keep their type defaults.
        /// </summary>
        public InnerSchemaEvent() {
            _id = new System.Guid();
            _createdDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _modifiedByUserName = "";
            _timeZone = "UTC";
			_daylightSavingTime = DaylightSavingTimeEnum.ObserveDaylightSavingTime;
            _startDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            _expirationDate = global::Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
            // Joining a one-element array adds no separator, so the stored string is exactly that
            // single entry.
            _schemaFilterDescription = string.Join(":,:",new [] {"* * - * * * * *"});
            _incrementDescription = "0 0 0 0";
			_incrementOption = IncrementOptionEnum.once;
            _name = "";
            _enabled = true;
		}
        /// <summary>
        /// Returns this when the instance is already editable. Otherwise it builds a separate
        /// editable object graph.
        /// </summary>
        public InnerSchemaEvent ToMutable()
        {
            if (!Immutable)
                return this;
            // For each link, the id is checked first: Guid.Empty yields null without a cache call.
            // Any other id fetches the cached object and, if it is not null, converts it with its
            // own ToMutable. SchemaFilterDescription passes through the array view, so empty
            // entries are dropped in the copy. Privileges comes from the base type unchanged.
            // Immutable=false is assigned after all setters have run on the still-editable new
            // object.
            return new InnerSchemaEvent() {_cache = _cache,ID=ID,CreatedDate=CreatedDate,ModifiedDate=ModifiedDate,ModifiedByUserName=ModifiedByUserName,TimeZone=TimeZone,DaylightSavingTime=DaylightSavingTime,StartDate=StartDate,ExpirationDate=ExpirationDate,SchemaFilterDescription=SchemaFilterDescription,IncrementDescription=IncrementDescription,IncrementOption=IncrementOption,Operational=OperationalId==Guid.Empty?null:this.Operational?.ToMutable(),Name=Name,Enabled=Enabled,EventType=EventType,ReloadTask=ReloadTaskId==Guid.Empty?null:this.ReloadTask?.ToMutable(),UserSyncTask=UserSyncTaskId==Guid.Empty?null:this.UserSyncTask?.ToMutable(),ExternalProgramTask=ExternalProgramTaskId==Guid.Empty?null:this.ExternalProgramTask?.ToMutable(),Privileges=this.Privileges,Immutable=false};
        }
        /// <summary>
        /// Ignores propertyName and returns Guid.Empty for every name.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName) {
            
            return System.Guid.Empty;
        }
        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<System.Type, System.Guid>> GetSecurityRelatedEntities() {
            return new System.Collections.Generic.List<Tuple<Type, Guid>>();
        }
    }
}
