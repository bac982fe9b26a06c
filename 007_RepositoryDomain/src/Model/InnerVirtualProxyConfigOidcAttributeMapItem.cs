/*
 * Stores one mapping row linking an OIDC attribute name to a Sense attribute name, with a
 * mandatory flag and a link to its parent VirtualProxyConfig. The Immutable flag freezes the
 * instance: each property setter then throws the exception from InMemorySetException, and the
 * parent getter switches from the stored reference to a _cache lookup by VirtualProxyConfigId.
 * ToMutable builds an editable copy from a frozen instance.
 */
namespace Repository.Domain.Model
{
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.Data.Entity.Spatial;
	using System.Collections.Generic;
	using Garvovex.Sense.ExtendedFramework;

	#region Base class this entity inherits from
	public class InnerVirtualProxyConfigOidcAttributeMapItem : AbstractRepositoryObject {

	#region Auto generated: clone related members
	/// <summary>
	/// When set, all property setters refuse writes and the parent is resolved through _cache; only
	/// the property setters enforce this, not the public fields.
	/// </summary>
	public bool Immutable;
	/// <summary>
	/// Used only while Immutable is true and must be assigned by then, or the frozen
	/// VirtualProxyConfig getter dereferences null.
	/// </summary>
	public ICachedEntity _cache;
	#endregion  Clone 

	#region Local Variables

	public Guid _id;
	public DateTime _createdDate;
	public DateTime _modifiedDate;
	public string _modifiedByUserName;
	public string _oidcAttribute;
	public string _senseAttribute;
	public bool _isMandatory;

	#region Auto generated: Reference for related fields
	/// <summary>
	/// The stored reference serves the mutable getter and the id serves the frozen lookup; they are
	/// assigned independently and may disagree.
	/// </summary>
	public VirtualProxyConfig _VirtualProxyConfig;
	public Guid VirtualProxyConfigId;
	#endregion Reference for related fields

	#endregion LocalVariables

	#region Initialization codes
	/// <summary>
	/// All strings begin empty instead of null, both dates at DateTimeUtilities.SQLMinValue and the
	/// id at Guid.Empty; the parent reference stays null and its id Guid.Empty.
	/// </summary>
	public InnerVirtualProxyConfigOidcAttributeMapItem() {
		#region Primitive fields
		_id = default(Guid);
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_oidcAttribute = "";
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
		// The two strings passed to InMemorySetException name the entity and the field that was
		// refused; the other setters repeat this guard.
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "id"); _id = value; } 
	}
	#endregion Property ID
	
	#region Property CreatedDate
	public override DateTime CreatedDate 
	{ 
		get { return _createdDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "createdDate"); _createdDate = value; } 
	}
	#endregion Property CreatedDate
	
	#region Property ModifiedDate
	public override DateTime ModifiedDate 
	{ 
		get { return _modifiedDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "modifiedDate"); _modifiedDate = value; } 
	}
	#endregion Property ModifiedDate
	
	#region Property ModifiedByUserName
	public override string ModifiedByUserName 
	{ 
		get { return _modifiedByUserName; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "modifiedByUserName"); _modifiedByUserName = value; } 
	}
	#endregion Property ModifiedByUserName
	
	#region Property OidcAttribute
	
	public virtual string OidcAttribute 
	{ 
		get { return _oidcAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "oidcAttribute"); _oidcAttribute = value; } 
	}
	#endregion Property OidcAttribute
	
	#region Property SenseAttribute
	
	public virtual string SenseAttribute 
	{ 
		get { return _senseAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "senseAttribute"); _senseAttribute = value; } 
	}
	#endregion Property SenseAttribute
	
	#region Property IsMandatory
	
	public virtual bool IsMandatory 
	{ 
		get { return _isMandatory; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "isMandatory"); _isMandatory = value; } 
	}
	#endregion Property IsMandatory


	#region Relationship Fields
	#region Relation VirtualProxyConfigOidcAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	
	#region Property VirtualProxyConfigOidcAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
		
	public virtual VirtualProxyConfig VirtualProxyConfig
	{ 
		get
		{ 
			// Frozen: the result is whatever _cache returns for VirtualProxyConfigId, ignoring
			// _VirtualProxyConfig. Mutable: the stored reference, null until set.
			if (Immutable)
				return _cache.Get<VirtualProxyConfig>(VirtualProxyConfigId); 
			else
				return _VirtualProxyConfig; 
		}
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigOidcAttributeMapItem", "VirtualProxyConfig"); _VirtualProxyConfig = value; }
	}
	/// <summary>
	/// Only the id read by the frozen getter changes, without an Immutable check; the stored
	/// _VirtualProxyConfig stays as it was, so a mutable instance still returns its earlier parent.
	/// </summary>
	public void VirtualProxyConfigIdSetId(Guid id)
	{
		if (VirtualProxyConfigId != id)
		{
			VirtualProxyConfigId = id ;
		}
	}
	
	#endregion Property VirtualProxyConfigOidcAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
	#endregion Relation VirtualProxyConfigOidcAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	#endregion Relationship Fields
	#endregion Sync entity properties

	#region Auto generated method: To support making a mutable object
	/// <summary>
	/// A mutable instance comes back unchanged, so the result may be the very same object rather
	/// than a copy.
	/// </summary>
	public InnerVirtualProxyConfigOidcAttributeMapItem ToMutable() {
		if (!this.Immutable) return this;
		// The fresh instance starts mutable, so each setter in this initializer succeeds.
		// VirtualProxyConfig is read through the frozen getter, so the copy keeps the
		// cache-resolved parent in _VirtualProxyConfig, sharing it with the cache, while its
		// VirtualProxyConfigId remains Guid.Empty.
		InnerVirtualProxyConfigOidcAttributeMapItem result = new InnerVirtualProxyConfigOidcAttributeMapItem { 
				_cache = this._cache, 
				ID = this.ID, 
				CreatedDate = this.CreatedDate, 
				ModifiedDate = this.ModifiedDate, 
				ModifiedByUserName = this.ModifiedByUserName, 
				OidcAttribute = this.OidcAttribute, 
				SenseAttribute = this.SenseAttribute, 
				IsMandatory = this.IsMandatory, 
				VirtualProxyConfig = this.VirtualProxyConfig, 
				
				Immutable = false };

		return result;
	}
	#endregion

	#region Auto generated methods: from AbstractRepositoryObject
	/// <summary>
	/// Every propertyName yields Guid.Empty, the parent relation included.
	/// </summary>
	public override Guid GetRelatedObjectID(string propertyName) {
		return Guid.Empty;
	}

	/// <summary>
	/// Each call returns a newly built empty list that callers may modify freely.
	/// </summary>
	public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
		return new System.Collections.Generic.List<Tuple<Type, Guid>>();
	}

	#endregion
	}
	#endregion
}
