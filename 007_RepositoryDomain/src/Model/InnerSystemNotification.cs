using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;

using Repository.Domain.Model;

using Garvovex.Sense.ExtendedFramework;





    

namespace Repository.Domain.Model
{
	/// <summary>
	/// Entity type SystemNotification detailed information.
	/// </summary>
	public class InnerSystemNotification : AbstractRepositoryRootObject
	{
		/// <summary>
		/// While true, every setter throws and the linked lists are resolved from _cache by id; a
		/// new instance starts editable.
		/// </summary>
		public bool Immutable = false;

		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public System.Guid _id;
		public System.DateTime _createdDate;
		public System.DateTime _modifiedDate;
		public string _modifiedByUserName;
		public System.Collections.Generic.IList<System.Guid> CustomPropertiesIds;
		public System.Collections.Generic.List<CustomPropertyValue> _customProperties;
		public string _title;
		public string _message;
		public string _url;
		public System.Collections.Generic.IList<System.Guid> ReloadTasksIds;
		public System.Collections.Generic.List<ReloadTask> _reloadTasks;
		/// <summary>
		/// Stored as one string joined with ":,:"; the array properties below split and join it.
		/// </summary>
		private string _taskTriggerStatuses;
		private string _targetGroups;
		public System.Collections.Generic.IList<System.Guid> TargetUsersIds;
		public System.Collections.Generic.List<User> _targetUsers;
		public System.DateTime _lastTriggeredDate;


		/// <summary>
		/// Readonly in mutable object. Required. Unique entity ID.
		/// </summary>
		public override System.Guid ID { 
			get {
				return _id;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "id"); 
				}
				_id = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity creation time.
		/// </summary>
		public override System.DateTime CreatedDate { 
			get {
				return _createdDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "createdDate"); 
				}
				_createdDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the entity last updated time.
		/// </summary>
		public override System.DateTime ModifiedDate { 
			get {
				return _modifiedDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "modifiedDate"); 
				}
				_modifiedDate = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Specifies the user that last modified the entity.
		/// </summary>
		public override string ModifiedByUserName { 
			get {
				return _modifiedByUserName;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "modifiedByUserName"); 
				}
				_modifiedByUserName = value;
			}
		}
		

		/// <summary>
		/// Adds a CustomPropertyId object to the collection.<br />
		/// </summary>
		public void CustomPropertiesIdsAddId(System.Guid id)
		{
			// Locks the id list itself, shared with the cached getter; duplicate ids are not
			// added.
			lock(CustomPropertiesIds)
			{
				if(!CustomPropertiesIds.Contains(id))
				{
					CustomPropertiesIds.Add(id);
				}
			}
		}
		
		/// <summary>
		/// Removes a CustomProperty object from the collection.<br />
		/// </summary>
		public void CustomPropertiesIdsDeleteId(System.Guid id)
		{
			lock(CustomPropertiesIds)
			{
				if(CustomPropertiesIds.Contains(id))
				{
					CustomPropertiesIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// The associated custom properties of the notification. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties { 
			// Immutable views resolve ids through _cache on each read; mutable copies return the
			// held list.
			get {
				if(Immutable)
				{
				lock(CustomPropertiesIds)
				{
					return _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
				}
				}
				else
				{
				   return _customProperties;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "customProperties"); 
				}
				_customProperties = value;
			}
		}
		

		/// <summary>
		/// Required. The title of the notification.
		/// </summary>
		public virtual string Title { 
			get {
				return _title;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "title"); 
				}
				_title = value;
			}
		}
		

		/// <summary>
		/// Required. The message of the notification.
		/// </summary>
		public virtual string Message { 
			get {
				return _message;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "message"); 
				}
				_message = value;
			}
		}
		

		/// <summary>
		/// The url that is appended to the notification.
		/// </summary>
		public virtual string Url { 
			get {
				return _url;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "url"); 
				}
				_url = value;
			}
		}
		

		/// <summary>
		/// Adds a ReloadTaskId object to the collection.<br />
		/// </summary>
		public void ReloadTasksIdsAddId(System.Guid id)
		{
			lock(ReloadTasksIds)
			{
				if(!ReloadTasksIds.Contains(id))
				{
					ReloadTasksIds.Add(id);
				}
			}
		}
		
		/// <summary>
		/// Removes a ReloadTask object from the collection.<br />
		/// </summary>
		public void ReloadTasksIdsDeleteId(System.Guid id)
		{
			lock(ReloadTasksIds)
			{
				if(ReloadTasksIds.Contains(id))
				{
					ReloadTasksIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// The associated reload tasks of the notification. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<ReloadTask> ReloadTasks { 
			get {
				if(Immutable)
				{
				lock(ReloadTasksIds)
				{
					return _cache.Get<global::Repository.Domain.Model.ReloadTask>(ReloadTasksIds);
				}
				}
				else
				{
				   return _reloadTasks;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "reloadTasks"); 
				}
				_reloadTasks = value;
			}
		}
		

		/// <summary>
		/// Raw joined form of the trigger statuses; only this setter checks Immutable.
		/// </summary>
		public string TaskTriggerStatusesString { 
			get {
				return _taskTriggerStatuses;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "taskTriggerStatuses"); 
				}
				_taskTriggerStatuses = value;
			}
		}

		/// <summary>
		/// The task execution statuses on which to trigger the notification.
		/// </summary>
		public virtual TaskExecutionStatus[] TaskTriggerStatuses { 
			// Splits on ":,:" and parses each name, so a name not in TaskExecutionStatus throws;
			// empty entries are dropped, so "" gives an empty array.
			get {
				return TaskTriggerStatusesString.Split(new string[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).Select(n => (TaskExecutionStatus)Enum.Parse(typeof(TaskExecutionStatus), n)).ToArray();
			}
			set {
				// Joins enum names, e.g. Success and Failed give "Success:,:Failed"; the immutable
				// check happens in TaskTriggerStatusesString.
				TaskTriggerStatusesString = string.Join(":,:", value);
			}
		}
		

		public string TargetGroupsString { 
			get {
				return _targetGroups;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "targetGroups"); 
				}
				_targetGroups = value;
			}
		}

		/// <summary>
		/// Required. The user groups that should receive notifications.
		/// </summary>
		public virtual string[] TargetGroups { 
			get {
				// Empty entries are dropped, so "" or "a:,::,:b" give [] and ["a","b"]; a group
				// name containing ":,:" would be split in two.
				return TargetGroupsString.Split(new string[]{":,:"}, StringSplitOptions.RemoveEmptyEntries);
			}
			set {
				// Goes through TargetGroupsString, which throws on an immutable object.
				TargetGroupsString = string.Join(":,:", value);
			}
		}
		

		/// <summary>
		/// Adds a UserId object to the collection.<br />
		/// </summary>
		public void TargetUsersIdsAddId(System.Guid id)
		{
			lock(TargetUsersIds)
			{
				if(!TargetUsersIds.Contains(id))
				{
					TargetUsersIds.Add(id);
				}
			}
		}
		
		/// <summary>
		/// Removes a User object from the collection.<br />
		/// </summary>
		public void TargetUsersIdsDeleteId(System.Guid id)
		{
			lock(TargetUsersIds)
			{
				if(TargetUsersIds.Contains(id))
				{
					TargetUsersIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// Required. The recipient users of the notification. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<User> TargetUsers { 
			// Immutable views look users up by TargetUsersIds through _cache; mutable copies
			// return _targetUsers.
			get {
				if(Immutable)
				{
				lock(TargetUsersIds)
				{
					return _cache.Get<global::Repository.Domain.Model.User>(TargetUsersIds);
				}
				}
				else
				{
				   return _targetUsers;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "targetUsers"); 
				}
				_targetUsers = value;
			}
		}
		

		/// <summary>
		///  The time the notification was last queued for delivery.Readonly in mutable object.
		/// </summary>
		public virtual System.DateTime LastTriggeredDate { 
			get {
				return _lastTriggeredDate;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemNotification", "lastTriggeredDate"); 
				}
				_lastTriggeredDate = value;
			}
		}
		
		/// <summary>
		/// Both joined strings start as "" since joining an empty array gives an empty string, so
		/// the split getters return empty arrays.
		/// </summary>
		public InnerSystemNotification()
		{
			// Init properties
			_id = new System.Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_customProperties = new System.Collections.Generic.List<CustomPropertyValue>(); 
			_title = "";
			_message = "";
			_url = "";
			_reloadTasks = new System.Collections.Generic.List<ReloadTask>(); 
			_taskTriggerStatuses = string.Join(":,:", new TaskExecutionStatus[]{});
			_targetGroups = string.Join(":,:", new string[]{});
			_targetUsers = new System.Collections.Generic.List<User>(); 
			_lastTriggeredDate = DateTimeUtilities.SQLMinValue;

		}
		/// <summary>
		/// Creates a mutable copy of the current object.
		/// </summary>
		public InnerSystemNotification ToMutable()
		{
			// An editable object is returned itself rather than copied.
			if(!Immutable)
			{
				return this;
			}
		
			var newEntity = new InnerSystemNotification();
			newEntity._cache = _cache;
			newEntity.ID = this.ID;
			newEntity.CreatedDate = this.CreatedDate;
			newEntity.ModifiedDate = this.ModifiedDate;
			newEntity.ModifiedByUserName = this.ModifiedByUserName;
			// Each linked custom property, reload task and user is copied to its mutable form,
			// read through the cache.
			foreach(CustomPropertyValue propertyValue in this.CustomProperties)
			{
				newEntity.CustomProperties.Add(propertyValue.ToMutable());
			}
			newEntity.Title = this.Title;
			newEntity.Message = this.Message;
			newEntity.Url = this.Url;
			foreach(ReloadTask propertyValue in this.ReloadTasks)
			{
				newEntity.ReloadTasks.Add(propertyValue.ToMutable());
			}
			// Round-trips through the joined strings, so the copy stores the same ":,:" text.
			newEntity.TaskTriggerStatuses = this.TaskTriggerStatuses;
			newEntity.TargetGroups = this.TargetGroups;
			foreach(User propertyValue in this.TargetUsers)
			{
				newEntity.TargetUsers.Add(propertyValue.ToMutable());
			}
			newEntity.LastTriggeredDate = this.LastTriggeredDate;
			// Privileges is shared by reference with the source.
			newEntity.Privileges = this.Privileges;

			// Set last, because every setter above would throw on an immutable target.
			newEntity.Immutable = false;		
			return newEntity;
		}

		/// <summary>
		/// No related ids here; always Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}

		#region Helper methods for collections

		#endregion

		

		#region Helper methods for references

		#endregion

	}
}
