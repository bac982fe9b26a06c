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
	/// Entity type Stream detailed information.
	/// </summary>
	public class InnerStream : AbstractRepositoryRootObject
	{
		/// <summary>
		/// While true, every setter throws and linked items are read from _cache by id; a fresh
		/// instance starts editable until this is set.
		/// </summary>
		public bool Immutable = false;

		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public System.Guid _id;
		public System.DateTime _createdDate;
		public System.DateTime _modifiedDate;
		public string _modifiedByUserName;
		public System.Collections.Generic.IList<System.Guid> CustomPropertiesIds;
		public System.Collections.Generic.List<CustomPropertyValue> _customProperties;
		public System.Guid OwnerId;
		public User _owner;
		public string _name;
		public System.Collections.Generic.IList<System.Guid> TagsIds;
		public System.Collections.Generic.List<Tag> _tags;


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
					throw InMemorySetException("Stream", "id"); 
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
					throw InMemorySetException("Stream", "createdDate"); 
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
					throw InMemorySetException("Stream", "modifiedDate"); 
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
					throw InMemorySetException("Stream", "modifiedByUserName"); 
				}
				_modifiedByUserName = value;
			}
		}
		

		/// <summary>
		/// Adds a CustomPropertyId object to the collection.<br />
		/// </summary>
		public void CustomPropertiesIdsAddId(System.Guid id)
		{
			// Locks on the id list itself, so the cached getter reading it cannot see a
			// half-applied change; adding an id already present does nothing.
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
			// Removing an id that is absent does nothing, so repeated deletes are harmless.
			lock(CustomPropertiesIds)
			{
				if(CustomPropertiesIds.Contains(id))
				{
					CustomPropertiesIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// All custom properties on the stream. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<CustomPropertyValue> CustomProperties { 
			// Immutable views resolve the ids through _cache on each read, so the result follows
			// CustomPropertiesIds rather than _customProperties; mutable copies return the held
			// list.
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
					throw InMemorySetException("Stream", "customProperties"); 
				}
				_customProperties = value;
			}
		}
		

		/// <summary>
		/// Sets the Id for the corresponding over object. If the ID differs from the currently set one, the property will be updated.
		/// </summary>
		public void OwnerIdSetId(System.Guid id)
		{
			// Plain assignment with no lookup; Owner on an immutable view resolves from this id on
			// its next read.
			if(OwnerId != id)
			{
				OwnerId = id;
			}
		}
		
		/// <summary>
		/// The owner of the stream. Readonly in mutable object.
		/// </summary>
		public virtual User Owner { 
			get {
				if(Immutable)
				{
				   return _cache.Get<global::Repository.Domain.Model.User>(OwnerId);
				}
				else
				{
				   return _owner;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("Stream", "owner"); 
				}
				_owner = value;
			}
		}
		

		/// <summary>
		/// Required. Name of the stream.
		/// </summary>
		public virtual string Name { 
			get {
				return _name;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("Stream", "name"); 
				}
				_name = value;
			}
		}
		

		/// <summary>
		/// Adds a TagId object to the collection.<br />
		/// </summary>
		public void TagsIdsAddId(System.Guid id)
		{
			lock(TagsIds)
			{
				if(!TagsIds.Contains(id))
				{
					TagsIds.Add(id);
				}
			}
		}
		
		/// <summary>
		/// Removes a Tag object from the collection.<br />
		/// </summary>
		public void TagsIdsDeleteId(System.Guid id)
		{
			lock(TagsIds)
			{
				if(TagsIds.Contains(id))
				{
					TagsIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// Tags on the stream. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<Tag> Tags { 
			get {
				if(Immutable)
				{
				lock(TagsIds)
				{
					return _cache.Get<global::Repository.Domain.Model.Tag>(TagsIds);
				}
				}
				else
				{
				   return _tags;
				}
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("Stream", "tags"); 
				}
				_tags = value;
			}
		}
		
		/// <summary>
		/// Dates start at DateTimeUtilities.SQLMinValue and strings at "" so a new entity carries
		/// no nulls; id lists are not created here and the lock helpers need them assigned first.
		/// </summary>
		public InnerStream()
		{
			// Init properties
			_id = new System.Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_customProperties = new System.Collections.Generic.List<CustomPropertyValue>(); 
			_name = "";
			_tags = new System.Collections.Generic.List<Tag>(); 

		}
		/// <summary>
		/// Creates a mutable copy of the current object.
		/// </summary>
		public InnerStream ToMutable()
		{
			// An already editable object is returned as is, not copied, so callers may get the
			// same instance back.
			if(!Immutable)
			{
				return this;
			}
		
			InnerStream newEntity = new InnerStream();
			// The copy keeps the same cache so its own linked copies can still resolve ids.
			newEntity._cache = _cache;
			newEntity.ID = this.ID;
			newEntity.CreatedDate = this.CreatedDate;
			newEntity.ModifiedDate = this.ModifiedDate;
			newEntity.ModifiedByUserName = this.ModifiedByUserName;
			// Each linked item is copied to its mutable form; the read goes through the cache
			// because this object is still immutable.
			foreach(CustomPropertyValue propertyValue in this.CustomProperties)
			{
				newEntity.CustomProperties.Add(propertyValue.ToMutable());
			}
			//If owner references a well known ID then it should not be converted to mutable
			if(this.OwnerId != Guid.Empty)
			{
				newEntity.Owner = this.Owner==null ? null : this.Owner.ToMutable();  
			}
			newEntity.Name = this.Name;
			foreach(Tag propertyValue in this.Tags)
			{
				newEntity.Tags.Add(propertyValue.ToMutable());
			}
			// Privileges is assigned, not rebuilt, so both objects share whatever it refers to.
			newEntity.Privileges = this.Privileges;

			// Set last: every setter above runs while the copy is still editable.
			newEntity.Immutable = false;		
			return newEntity;
		}

		/// <summary>
		/// No property maps to a related id here; every name yields Guid.Empty.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		/// <summary>
		/// A new empty list on each call, so callers may change it freely.
		/// </summary>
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
