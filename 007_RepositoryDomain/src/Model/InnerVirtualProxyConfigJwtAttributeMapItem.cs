/*
 * Holds one mapping row that pairs a JWT attribute name with a Sense attribute name, flags whether
 * the mapping is mandatory, and links back to a parent VirtualProxyConfig. Every property setter
 * checks Immutable first and throws the exception built by InMemorySetException when it is set, so
 * a frozen instance refuses writes made through its properties. While frozen, the parent is read
 * from _cache by VirtualProxyConfigId rather than from the stored reference. ToMutable is the way
 * back to an editable instance.
 */
namespace Repository.Domain.Model
{
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.Data.Entity.Spatial;
	using System.Collections.Generic;
	using Garvovex.Sense.ExtendedFramework;

	#region Base class this entity inherits from
	public class InnerVirtualProxyConfigJwtAttributeMapItem : AbstractRepositoryObject {

	#region Auto generated: clone related members
	/// <summary>
	/// When true, every property setter throws and the VirtualProxyConfig getter reads through
	/// _cache. The check lives only in the property setters, not on the public fields.
	/// </summary>
	public bool Immutable;
	/// <summary>
	/// Read only while Immutable is true; it must be assigned before a frozen instance's
	/// VirtualProxyConfig getter runs, or that call dereferences null.
	/// </summary>
	public ICachedEntity _cache;
	#endregion  Clone 

	#region Local Variables

	public Guid _id;
	public DateTime _createdDate;
	public DateTime _modifiedDate;
	public string _modifiedByUserName;
	public string _jwtAttribute;
	public string _senseAttribute;
	public bool _isMandatory;

	#region Auto generated: Reference for related fields
	/// <summary>
	/// _VirtualProxyConfig is what the getter returns while mutable, and VirtualProxyConfigId is
	/// what it looks up while frozen; they are set separately and nothing here keeps them in step.
	/// </summary>
	public VirtualProxyConfig _VirtualProxyConfig;
	public Guid VirtualProxyConfigId;
	#endregion Reference for related fields

	#endregion LocalVariables

	#region Initialization codes
	/// <summary>
	/// Strings start empty rather than null, both dates start at DateTimeUtilities.SQLMinValue and
	/// the id at Guid.Empty; the parent reference stays null and its id Guid.Empty.
	/// </summary>
	public InnerVirtualProxyConfigJwtAttributeMapItem() {
		#region Primitive fields
		_id = default(Guid);
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_jwtAttribute = "";
		_senseAttribute = "";
		_isMandatory = false;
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
		// The entity name and field name passed to InMemorySetException identify which refused
		// write raised the exception; every setter below follows this pattern.
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "id"); _id = value; } 
	}
	#endregion Property ID
	
	#region Property CreatedDate
	public override DateTime CreatedDate 
	{ 
		get { return _createdDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "createdDate"); _createdDate = value; } 
	}
	#endregion Property CreatedDate
	
	#region Property ModifiedDate
	public override DateTime ModifiedDate 
	{ 
		get { return _modifiedDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "modifiedDate"); _modifiedDate = value; } 
	}
	#endregion Property ModifiedDate
	
	#region Property ModifiedByUserName
	public override string ModifiedByUserName 
	{ 
		get { return _modifiedByUserName; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "modifiedByUserName"); _modifiedByUserName = value; } 
	}
	#endregion Property ModifiedByUserName
	
	#region Property JwtAttribute
	
	public virtual string JwtAttribute 
	{ 
		get { return _jwtAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "jwtAttribute"); _jwtAttribute = value; } 
	}
	#endregion Property JwtAttribute
	
	#region Property SenseAttribute
	
	public virtual string SenseAttribute 
	{ 
		get { return _senseAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "senseAttribute"); _senseAttribute = value; } 
	}
	#endregion Property SenseAttribute
	
	#region Property IsMandatory
	
	public virtual bool IsMandatory 
	{ 
		get { return _isMandatory; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "isMandatory"); _isMandatory = value; } 
	}
	#endregion Property IsMandatory


	#region Relationship Fields
	#region Relation VirtualProxyConfigJwtAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	
	#region Property VirtualProxyConfigJwtAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
		
	public virtual VirtualProxyConfig VirtualProxyConfig
	{ 
		get
		{ 
			// A frozen instance returns whatever _cache yields for VirtualProxyConfigId and
			// ignores _VirtualProxyConfig; a mutable one returns the stored reference, which is
			// null until assigned.
			if (Immutable)
				return _cache.Get<VirtualProxyConfig>(VirtualProxyConfigId); 
			else
				return _VirtualProxyConfig; 
		}
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigJwtAttributeMapItem", "VirtualProxyConfig"); _VirtualProxyConfig = value; }
	}
	/// <summary>
	/// Changes only the id that the frozen getter looks up, and has no Immutable check;
	/// _VirtualProxyConfig is untouched, so a mutable instance keeps returning its old parent.
	/// </summary>
	public void VirtualProxyConfigIdSetId(Guid id)
	{
		if (VirtualProxyConfigId != id)
		{
			VirtualProxyConfigId = id ;
		}
	}
	
	#endregion Property VirtualProxyConfigJwtAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
	#endregion Relation VirtualProxyConfigJwtAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	#endregion Relationship Fields
	#endregion Sync entity properties

	#region Auto generated method: To support making a mutable object
	/// <summary>
	/// An already mutable instance is returned as is, so the caller then holds the same object, not
	/// a copy.
	/// </summary>
	public InnerVirtualProxyConfigJwtAttributeMapItem ToMutable() {
		if (!this.Immutable) return this;
		// The new instance is mutable from construction, so these setters succeed. Reading
		// VirtualProxyConfig here goes through the frozen getter, so the copy stores the
		// cache-resolved parent in _VirtualProxyConfig and shares that object.
		// VirtualProxyConfigId is not carried over and stays Guid.Empty on the copy.
		InnerVirtualProxyConfigJwtAttributeMapItem result = new InnerVirtualProxyConfigJwtAttributeMapItem { 
				_cache = this._cache, 
				ID = this.ID, 
				CreatedDate = this.CreatedDate, 
				ModifiedDate = this.ModifiedDate, 
				ModifiedByUserName = this.ModifiedByUserName, 
				JwtAttribute = this.JwtAttribute, 
				SenseAttribute = this.SenseAttribute, 
				IsMandatory = this.IsMandatory, 
				VirtualProxyConfig = this.VirtualProxyConfig, 
				
				Immutable = false };

		return result;
	}
	#endregion

	#region Auto generated methods: from AbstractRepositoryObject
	/// <summary>
	/// Returns Guid.Empty for any propertyName, including the VirtualProxyConfig relation.
	/// </summary>
	public override Guid GetRelatedObjectID(string propertyName) {
		return Guid.Empty;
	}

	/// <summary>
	/// A new empty list is built on each call, so callers can change it without affecting later
	/// results.
	/// </summary>
	public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
		return new System.Collections.Generic.List<Tuple<Type, Guid>>();
	}

	#endregion
	}
	#endregion
}
