/*
 * Represents one mapping row that maps a SAML attribute name onto a Sense attribute name, marks it
 * mandatory or not, and refers to a parent VirtualProxyConfig. With Immutable set, every property
 * setter throws the exception produced by InMemorySetException, and the parent is fetched from
 * _cache using VirtualProxyConfigId instead of the held reference. ToMutable turns a frozen
 * instance into an editable copy.
 */
namespace Repository.Domain.Model
{
	using global::Repository.Domain.Model.Interfaces;
	using System;
	using System.Data.Entity.Spatial;
	using System.Collections.Generic;
	using Garvovex.Sense.ExtendedFramework;

	#region Base class this entity inherits from
	public class InnerVirtualProxyConfigSamlAttributeMapItem : AbstractRepositoryObject {

	#region Auto generated: clone related members
	/// <summary>
	/// True means writes through any property setter throw and the parent getter consults _cache;
	/// the fields themselves carry no such check.
	/// </summary>
	public bool Immutable;
	/// <summary>
	/// Consulted only in frozen mode; it has to be assigned before the frozen parent getter runs,
	/// otherwise that call dereferences null.
	/// </summary>
	public ICachedEntity _cache;
	#endregion  Clone 

	#region Local Variables

	public Guid _id;
	public DateTime _createdDate;
	public DateTime _modifiedDate;
	public string _modifiedByUserName;
	public string _samlAttribute;
	public string _senseAttribute;
	public bool _isMandatory;

	#region Auto generated: Reference for related fields
	/// <summary>
	/// The reference is returned in mutable mode, the id is looked up in frozen mode; each is set
	/// on its own and they can differ.
	/// </summary>
	public VirtualProxyConfig _VirtualProxyConfig;
	public Guid VirtualProxyConfigId;
	#endregion Reference for related fields

	#endregion LocalVariables

	#region Initialization codes
	/// <summary>
	/// Strings are initialised empty instead of null, both dates at DateTimeUtilities.SQLMinValue
	/// and the id at Guid.Empty; the parent reference is null and its id Guid.Empty.
	/// </summary>
	public InnerVirtualProxyConfigSamlAttributeMapItem() {
		#region Primitive fields
		_id = default(Guid);
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_samlAttribute = "";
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
		// InMemorySetException receives the entity name and field name so the thrown exception
		// shows which write was blocked; all setters here share this guard.
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "id"); _id = value; } 
	}
	#endregion Property ID
	
	#region Property CreatedDate
	public override DateTime CreatedDate 
	{ 
		get { return _createdDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "createdDate"); _createdDate = value; } 
	}
	#endregion Property CreatedDate
	
	#region Property ModifiedDate
	public override DateTime ModifiedDate 
	{ 
		get { return _modifiedDate; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "modifiedDate"); _modifiedDate = value; } 
	}
	#endregion Property ModifiedDate
	
	#region Property ModifiedByUserName
	public override string ModifiedByUserName 
	{ 
		get { return _modifiedByUserName; }
		set { if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "modifiedByUserName"); _modifiedByUserName = value; } 
	}
	#endregion Property ModifiedByUserName
	
	#region Property SamlAttribute
	
	public virtual string SamlAttribute 
	{ 
		get { return _samlAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "samlAttribute"); _samlAttribute = value; } 
	}
	#endregion Property SamlAttribute
	
	#region Property SenseAttribute
	
	public virtual string SenseAttribute 
	{ 
		get { return _senseAttribute; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "senseAttribute"); _senseAttribute = value; } 
	}
	#endregion Property SenseAttribute
	
	#region Property IsMandatory
	
	public virtual bool IsMandatory 
	{ 
		get { return _isMandatory; }
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "isMandatory"); _isMandatory = value; } 
	}
	#endregion Property IsMandatory


	#region Relationship Fields
	#region Relation VirtualProxyConfigSamlAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	
	#region Property VirtualProxyConfigSamlAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
		
	public virtual VirtualProxyConfig VirtualProxyConfig
	{ 
		get
		{ 
			// When frozen, the answer comes from _cache for VirtualProxyConfigId and
			// _VirtualProxyConfig is ignored; when mutable, the held reference is returned, null
			// until assigned.
			if (Immutable)
				return _cache.Get<VirtualProxyConfig>(VirtualProxyConfigId); 
			else
				return _VirtualProxyConfig; 
		}
		set{ if (Immutable) throw InMemorySetException("VirtualProxyConfigSamlAttributeMapItem", "VirtualProxyConfig"); _VirtualProxyConfig = value; }
	}
	/// <summary>
	/// Updates only the id used by the frozen lookup, with no Immutable check; _VirtualProxyConfig
	/// is left alone, so a mutable instance continues returning the previous parent.
	/// </summary>
	public void VirtualProxyConfigIdSetId(Guid id)
	{
		if (VirtualProxyConfigId != id)
		{
			VirtualProxyConfigId = id ;
		}
	}
	
	#endregion Property VirtualProxyConfigSamlAttributeMapItem_1_VirtualProxyConfig_Collection_0_n VirtualProxyConfig
	#endregion Relation VirtualProxyConfigSamlAttributeMapItem_1_VirtualProxyConfig_Collection_0_n
	#endregion Relationship Fields
	#endregion Sync entity properties

	#region Auto generated method: To support making a mutable object
	/// <summary>
	/// Without the frozen flag the method returns this, so the caller receives the original object
	/// instead of a copy.
	/// </summary>
	public InnerVirtualProxyConfigSamlAttributeMapItem ToMutable() {
		if (!this.Immutable) return this;
		// Because the new object is mutable from construction, none of these setters throw. The
		// parent is read through the frozen getter and stored in the copy's _VirtualProxyConfig as
		// a shared reference; VirtualProxyConfigId is not copied and stays Guid.Empty.
		InnerVirtualProxyConfigSamlAttributeMapItem result = new InnerVirtualProxyConfigSamlAttributeMapItem { 
				_cache = this._cache, 
				ID = this.ID, 
				CreatedDate = this.CreatedDate, 
				ModifiedDate = this.ModifiedDate, 
				ModifiedByUserName = this.ModifiedByUserName, 
				SamlAttribute = this.SamlAttribute, 
				SenseAttribute = this.SenseAttribute, 
				IsMandatory = this.IsMandatory, 
				VirtualProxyConfig = this.VirtualProxyConfig, 
				
				Immutable = false };

		return result;
	}
	#endregion

	#region Auto generated methods: from AbstractRepositoryObject
	/// <summary>
	/// Gives Guid.Empty whatever propertyName is passed, even for the parent relation.
	/// </summary>
	public override Guid GetRelatedObjectID(string propertyName) {
		return Guid.Empty;
	}

	/// <summary>
	/// Creates an empty list on every call, so no state is shared between callers.
	/// </summary>
	public override System.Collections.Generic.List<Tuple<Type, Guid>> GetSecurityRelatedEntities() {
		return new System.Collections.Generic.List<Tuple<Type, Guid>>();
	}

	#endregion
	}
	#endregion
}
