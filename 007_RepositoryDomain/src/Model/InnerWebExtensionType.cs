/*
 * Represents a web extension type root entity with name, description, audit fields and a widget
 * collection. While Immutable is true, setters throw the exception from InMemorySetException and
 * Widgets is resolved from _cache through the WidgetsIds list. While mutable, the getter returns
 * the stored _Widgets list. ToMutable produces an editable copy that shares the frozen widget
 * list.
 */
namespace Repository.Domain.Model
{
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.Data.Entity.Spatial;
	using System.Collections.Generic;
	using Garvovex.Sense.ExtendedFramework;

	#region Base class this entity inherits from
	public class InnerWebExtensionType : AbstractRepositoryRootObject {

	#region Auto generated: clone related members
	/// <summary>
	/// When true, property setters refuse writes and Widgets is read through _cache.
	/// </summary>
	public bool Immutable;
	/// <summary>
	/// Read only by the frozen Widgets getter, so it must be assigned before that getter runs on a
	/// frozen instance.
	/// </summary>
	public ICachedEntity _cache;
	#endregion  Clone 

	#region Local Variables

	public Guid _id;
	public DateTime _createdDate;
	public DateTime _modifiedDate;
	public string _modifiedByUserName;
	public string _description;
	public string _name;

	#region Auto generated: Reference for related fields
	#endregion Reference for related fields

	#region Auto generated: Manual Relation for related fields
	/// <summary>
	/// The constructor sets neither field: Widgets returns null on a new mutable instance, and the
	/// id methods and the frozen getter throw ArgumentNullException from lock until WidgetsIds is
	/// assigned.
	/// </summary>
	public List<Widget> _Widgets;
	public IList<Guid> WidgetsIds;
	#endregion Auto generated: Manual Relation for related fields

	#endregion LocalVariables

	#region Initialization codes
	/// <summary>
	/// Strings start empty instead of null, both dates at DateTimeUtilities.SQLMinValue and the id
	/// at Guid.Empty.
	/// </summary>
	public InnerWebExtensionType() {
		#region Primitive fields
		_id = default(Guid);
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_description = "";
		_name = "";
		#endregion Primitive fields
		#region Reference Fields
		#endregion Reference Fields
		#region Collection Fields
		#endregion Collection Fields
		
	}
		
	#endregion Initialization codes

	#region Sync entity properties

	#region Property ID
	public override Guid ID 
	{ 
		get { return _id; }
		set { if (Immutable) throw InMemorySetException("WebExtensionType", "id"); _id = value; } 
	}
	#endregion Property ID
	
	#region Property CreatedDate
	public override DateTime CreatedDate 
	{ 
		get { return _createdDate; }
		set { if (Immutable) throw InMemorySetException("WebExtensionType", "createdDate"); _createdDate = value; } 
	}
	#endregion Property CreatedDate
	
	#region Property ModifiedDate
	public override DateTime ModifiedDate 
	{ 
		get { return _modifiedDate; }
		set { if (Immutable) throw InMemorySetException("WebExtensionType", "modifiedDate"); _modifiedDate = value; } 
	}
	#endregion Property ModifiedDate
	
	#region Property ModifiedByUserName
	public override string ModifiedByUserName 
	{ 
		get { return _modifiedByUserName; }
		set { if (Immutable) throw InMemorySetException("WebExtensionType", "modifiedByUserName"); _modifiedByUserName = value; } 
	}
	#endregion Property ModifiedByUserName
	
	#region Property Description
	
	public virtual string Description 
	{ 
		get { return _description; }
		set{ if (Immutable) throw InMemorySetException("WebExtensionType", "description"); _description = value; } 
	}
	#endregion Property Description
	
	#region Property Name
	
	public virtual string Name 
	{ 
		get { return _name; }
		set{ if (Immutable) throw InMemorySetException("WebExtensionType", "name"); _name = value; } 
	}
	#endregion Property Name
	
	#region Property Widgets
	public virtual List<Widget> Widgets 
	{
		get 
		{
			List<Widget> result;
			// Frozen: looks up the current ids in _cache while holding the same lock that
			// WidgetsIdsAddId and WidgetsIdsDeleteId take. Mutable: returns _Widgets itself.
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
		set{ if (Immutable) throw InMemorySetException("WebExtensionType", "Widgets"); _Widgets = value; }
	}
	
	/// <summary>
	/// The Contains check keeps each id at most once, so repeated adds of one id leave a single
	/// entry.
	/// </summary>
	public void WidgetsIdsAddId(Guid id) {
		lock (WidgetsIds)
		{
			if (! WidgetsIds.Contains(id))
			{
				WidgetsIds.Add(id);
			}
		}
	}

	/// <summary>
	/// An id that is not present is ignored.
	/// </summary>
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
	#endregion Relationship Fields
	#endregion Sync entity properties
	#region Auto generated method: To support making a mutable object
	/// <summary>
	/// An already mutable instance is returned unchanged, not copied. For a frozen source, Widgets
	/// is read through the cache and the copy stores that list in _Widgets; WidgetsIds is not
	/// carried over and stays null on the copy.
	/// </summary>
	public InnerWebExtensionType ToMutable() {
		if (!this.Immutable) return this;
		InnerWebExtensionType result = new InnerWebExtensionType { 
				_cache = this._cache, 
				ID = this.ID, 
				CreatedDate = this.CreatedDate, 
				ModifiedDate = this.ModifiedDate, 
				ModifiedByUserName = this.ModifiedByUserName, 
				Description = this.Description, 
				Name = this.Name, 
				Widgets = this.Widgets, // The elements for this property are immutable so no need to make a copy
				Privileges = this.Privileges,
				Immutable = false };

		return result;
	}
	#endregion

	#region Auto generated methods: from AbstractRepositoryObject
	/// <summary>
	/// Every propertyName yields Guid.Empty.
	/// </summary>
	public override Guid GetRelatedObjectID(string propertyName) {
		return Guid.Empty;
	}

	/// <summary>
	/// Each call returns its own new empty list.
	/// </summary>
	public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
		return new System.Collections.Generic.List<Tuple<Type, Guid>>();
	}

	#endregion
	}
	#endregion
}
