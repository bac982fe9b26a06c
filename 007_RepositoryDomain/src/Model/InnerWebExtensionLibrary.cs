/*
 * Represents a web extension library root entity with name, description, image and audit fields,
 * an owner User, and collections of custom property values, tags and widgets. The owner and each
 * collection exist in two forms: object references used while mutable, and Guid ids that the
 * getters resolve through _cache while Immutable is true. The AddId and DeleteId methods edit the
 * id lists under a lock on the list itself, the same lock the frozen getters hold while reading,
 * so edits and lookups on one list do not interleave. ToMutable turns a frozen instance into an
 * editable copy, calling ToMutable on custom properties, tags and the owner while sharing the
 * widget list.
 */
namespace Repository.Domain.Model
{
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.Data.Entity.Spatial;
	using System.Collections.Generic;
	using Garvovex.Sense.ExtendedFramework;

	#region Base class this entity inherits from
	public class InnerWebExtensionLibrary : AbstractRepositoryRootObject {

	#region Auto generated: clone related members
	/// <summary>
	/// When true, every property setter throws and the relation getters read through _cache instead
	/// of the backing fields.
	/// </summary>
	public bool Immutable;
	/// <summary>
	/// Used only while Immutable is true; it must be assigned by then, or the frozen relation
	/// getters dereference null.
	/// </summary>
	public ICachedEntity _cache;
	#endregion  Clone 

	#region Local Variables

	public Guid _id;
	public DateTime _createdDate;
	public DateTime _modifiedDate;
	public string _modifiedByUserName;
	public string _name;
	public string _description;
	public string _image;

	#region Auto generated: Reference for related fields
	#endregion Reference for related fields

	#region Auto generated: Manual Relation for related fields
	/// <summary>
	/// The constructor never creates the id lists, so CustomPropertiesIds, TagsIds and WidgetsIds
	/// stay null until assigned. Each add, delete and frozen read locks on its list, and a lock on
	/// null throws ArgumentNullException.
	/// </summary>
	public IList<Guid> CustomPropertiesIds;
	public List<CustomPropertyValue> _customProperties;
	public Guid OwnerId;
	public User _owner;
	public IList<Guid> TagsIds;
	public List<Tag> _tags;
	public List<Widget> _Widgets;
	public IList<Guid> WidgetsIds;
	#endregion Auto generated: Manual Relation for related fields

	#endregion LocalVariables

	#region Initialization codes
	/// <summary>
	/// _customProperties and _tags start as empty lists but _Widgets stays null, so on a new
	/// mutable instance Widgets returns null while CustomProperties and Tags return empty lists.
	/// </summary>
	public InnerWebExtensionLibrary() {
		#region Primitive fields
		_id = default(Guid);
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_name = "";
		_description = "";
		_image = "";
		#endregion Primitive fields
		#region Reference Fields
		#endregion Reference Fields
		#region Collection Fields
		_customProperties = new List<CustomPropertyValue>();
		_tags = new List<Tag>();
		#endregion Collection Fields
		
	}
		
	#endregion Initialization codes

	#region Sync entity properties

	#region Property ID
	public override Guid ID 
	{ 
		get { return _id; }
		set { if (Immutable) throw InMemorySetException("WebExtensionLibrary", "id"); _id = value; } 
	}
	#endregion Property ID
	
	#region Property CreatedDate
	public override DateTime CreatedDate 
	{ 
		get { return _createdDate; }
		set { if (Immutable) throw InMemorySetException("WebExtensionLibrary", "createdDate"); _createdDate = value; } 
	}
	#endregion Property CreatedDate
	
	#region Property ModifiedDate
	public override DateTime ModifiedDate 
	{ 
		get { return _modifiedDate; }
		set { if (Immutable) throw InMemorySetException("WebExtensionLibrary", "modifiedDate"); _modifiedDate = value; } 
	}
	#endregion Property ModifiedDate
	
	#region Property ModifiedByUserName
	public override string ModifiedByUserName 
	{ 
		get { return _modifiedByUserName; }
		set { if (Immutable) throw InMemorySetException("WebExtensionLibrary", "modifiedByUserName"); _modifiedByUserName = value; } 
	}
	#endregion Property ModifiedByUserName
	
	#region Property CustomProperties
	/// <summary>
	/// Adds the id only when absent, so calling twice with the same id still leaves a single entry.
	/// </summary>
	public void CustomPropertiesIdsAddId(Guid id) {
		lock (CustomPropertiesIds)
		{
			if (! CustomPropertiesIds.Contains(id))
			{
				CustomPropertiesIds.Add(id);
			}
		}
	}

	/// <summary>
	/// Removing an id that is not in the list does nothing.
	/// </summary>
	public void CustomPropertiesIdsDeleteId(Guid id) {
		lock (CustomPropertiesIds)
		{
			if (CustomPropertiesIds.Contains(id))
			{
				CustomPropertiesIds.Remove(id);
			}
		}
	}
	
	public virtual List<CustomPropertyValue> CustomProperties 
	{
		get 
		{
			List<CustomPropertyValue> result;
			// Frozen: builds the result from _cache for the current ids while holding the same
			// lock as the add and delete methods. Mutable: returns the live _customProperties
			// list, so a caller adding to it changes this entity directly.
			if (Immutable)
			{
				lock (CustomPropertiesIds)
				{
					result = _cache.Get<CustomPropertyValue>(CustomPropertiesIds);
				}
			}
			else
			{
				return _customProperties;
			}
			return result;
		}
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "customProperties"); _customProperties = value; }
	}
	#endregion Property CustomProperties
	#region Property Name
	
	public virtual string Name 
	{ 
		get { return _name; }
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "name"); _name = value; } 
	}
	#endregion Property Name
	
	#region Property Description
	
	public virtual string Description 
	{ 
		get { return _description; }
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "description"); _description = value; } 
	}
	#endregion Property Description
	
	#region Property Tags
	public void TagsIdsAddId(Guid id) {
		lock (TagsIds)
		{
			if (! TagsIds.Contains(id))
			{
				TagsIds.Add(id);
			}
		}
	}

	public void TagsIdsDeleteId(Guid id) {
		lock (TagsIds)
		{
			if (TagsIds.Contains(id))
			{
				TagsIds.Remove(id);
			}
		}
	}
	
	public virtual List<Tag> Tags 
	{
		get 
		{
			List<Tag> result;
			// Same two modes as CustomProperties: a cache lookup over TagsIds under its lock when
			// frozen, the live _tags list otherwise.
			if (Immutable)
			{
				lock (TagsIds)
				{
					result = _cache.Get<Tag>(TagsIds);
				}
			}
			else
			{
				return _tags;
			}
			return result;
		}
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "tags"); _tags = value; }
	}
	#endregion Property Tags
	
	#region Property Image
	
	public virtual string Image 
	{ 
		get { return _image; }
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "image"); _image = value; } 
	}
	#endregion Property Image
	
	#region Property Widgets
	public virtual List<Widget> Widgets 
	{
		get 
		{
			List<Widget> result;
			// Frozen: resolved from _cache over WidgetsIds under its lock. Mutable: returns
			// _Widgets, which is null until assigned.
			if (Immutable)
			{
				lock (WidgetsIds)
				{
					result = _cache.Get<Widget>(WidgetsIds);
				}
			}
			else
			{
				return _Widgets;
			}
			return result;
		}
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "Widgets"); _Widgets = value; }
	}
	
	public void WidgetsIdsAddId(Guid id) {
		lock (WidgetsIds)
		{
			if (! WidgetsIds.Contains(id))
			{
				WidgetsIds.Add(id);
			}
		}
	}

	public void WidgetsIdsDeleteId(Guid id) {
		lock (WidgetsIds)
		{
			if (WidgetsIds.Contains(id))
			{
				WidgetsIds.Remove(id);
			}
		}
	}
	#endregion Property Widgets


	#region Relationship Fields
	#region Relation WebExtensionLibrary_0_n_User_0_1
	
	#region Property WebExtensionLibrary_0_n_User_0_1 Owner
	/// <summary>
	/// Changes only the id read by the frozen Owner getter; _owner is left as it was.
	/// </summary>
	public void OwnerIdSetId(Guid id)
	{
		if (OwnerId != id)
		{
			OwnerId = id ;
		}
	}
	
	public virtual User Owner
	{ 
		get
		{ 
			// Frozen: whatever _cache returns for OwnerId. Mutable: the stored _owner, null until
			// set.
			if (Immutable)
				return _cache.Get<User>(OwnerId); 
			else
				return _owner; 
		}
		set{ if (Immutable) throw InMemorySetException("WebExtensionLibrary", "owner"); _owner = value; }
	}
	
	#endregion Property WebExtensionLibrary_0_n_User_0_1 Owner
	#endregion Relation WebExtensionLibrary_0_n_User_0_1
	#endregion Relationship Fields
	#endregion Sync entity properties
	#region Override: To support making a mutable object
	/// <summary>
	/// A mutable instance is returned as is. Otherwise the copy comes from the constructor, so its
	/// custom property and tag lists start empty and are filled below; its id lists are not copied
	/// and stay null.
	/// </summary>
	public InnerWebExtensionLibrary ToMutable() {
		if (!this.Immutable) return this;
		InnerWebExtensionLibrary result = new InnerWebExtensionLibrary();
		result._cache = this._cache;
		result.ID = this.ID;
		result.CreatedDate = this.CreatedDate;
		result.ModifiedDate = this.ModifiedDate;
		result.ModifiedByUserName = this.ModifiedByUserName;
		// Reading CustomProperties here resolves the ids through _cache, and the copy receives
		// each element's ToMutable result; tags are handled the same way below.
		foreach (CustomPropertyValue item in this.CustomProperties)
		{
			result.CustomProperties.Add(item.ToMutable());
		}
		// The owner is looked up only when an id is set; with OwnerId at Guid.Empty, or when the
		// cache returns null, the copy's owner stays null.
		if (OwnerId != Guid.Empty)
		{
			User tmp = this.Owner;
			result.Owner = tmp != null ? tmp.ToMutable() : null;
		}
		result.Name = this.Name;
		result.Description = this.Description;
		foreach (Tag item in this.Tags)
		{
			result.Tags.Add(item.ToMutable());
		}
		result.Image = this.Image;
		result.Widgets = this.Widgets; // The elements for this property are immutable so no need to make a copy
		result.Privileges = this.Privileges;
		// The copy was already mutable from construction, which is why the setters above
		// succeeded; this assignment keeps it that way.
		result.Immutable = false;
		return result;
	}
	#endregion
	
	#region Auto generated methods: from AbstractRepositoryObject
	/// <summary>
	/// Returns Guid.Empty for any propertyName, including Owner.
	/// </summary>
	public override Guid GetRelatedObjectID(string propertyName) {
		return Guid.Empty;
	}

	/// <summary>
	/// A new empty list is built on each call.
	/// </summary>
	public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
		return new System.Collections.Generic.List<Tuple<Type, Guid>>();
	}

	#endregion
	}
	#endregion
}
