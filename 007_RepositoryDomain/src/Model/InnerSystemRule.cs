using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Collections;
using System.ComponentModel;

using Repository.Domain.Model;

using Garvovex.Sense.ExtendedFramework;





    

namespace Repository.Domain.Model
{
	/// <summary>
	/// Entity type SystemRule detailed information.
	/// </summary>
	public class InnerSystemRule : AbstractRepositoryRootObject
	{
		/// <summary>
		/// While true, every setter throws and Tags are resolved from _cache by id; a new instance
		/// starts editable.
		/// </summary>
		public bool Immutable = false;

		public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
		public System.Guid _id;
		public System.DateTime _createdDate;
		public System.DateTime _modifiedDate;
		public string _modifiedByUserName;
		public string _category;
		public string _subcategory;
		public string _type;
		public string _name;
		public string _rule;
		public string _resourceFilter;
		public long _actions;
		public string _comment;
		public bool _disabled;
		public RuleContextEnum _ruleContext;
		public System.Guid _seedId;
		public int _version;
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
					throw InMemorySetException("SystemRule", "id"); 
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
					throw InMemorySetException("SystemRule", "createdDate"); 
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
					throw InMemorySetException("SystemRule", "modifiedDate"); 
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
					throw InMemorySetException("SystemRule", "modifiedByUserName"); 
				}
				_modifiedByUserName = value;
			}
		}
		

		/// <summary>
		/// Required. The general category of the rule.
		/// </summary>
		public virtual string Category { 
			get {
				return _category;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "category"); 
				}
				_category = value;
			}
		}
		

		/// <summary>
		/// Required. The more specific name of the rule.
		/// </summary>
		public virtual string Subcategory { 
			get {
				return _subcategory;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "subcategory"); 
				}
				_subcategory = value;
			}
		}
		

		/// <summary>
		/// Required. The type of the rule: LicenseOverview, Custom, ... This value is not case sensitive.
		/// </summary>
		public virtual string Type { 
			get {
				return _type;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "type"); 
				}
				_type = value;
			}
		}
		

		/// <summary>
		/// Required. The name of the security rule.
		/// </summary>
		public virtual string Name { 
			get {
				return _name;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "name"); 
				}
				_name = value;
			}
		}
		

		/// <summary>
		/// Required. The rule expression.
		/// </summary>
		public virtual string Rule { 
			get {
				return _rule;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "rule"); 
				}
				_rule = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. The resource filter expression.
		/// </summary>
		public virtual string ResourceFilter { 
			get {
				return _resourceFilter;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "resourceFilter"); 
				}
				_resourceFilter = value;
			}
		}
		

		/// <summary>
		/// Required. The actions granted to users.
		/// </summary>
		public virtual long Actions { 
			get {
				return _actions;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "actions"); 
				}
				_actions = value;
			}
		}
		

		/// <summary>
		/// The comment about the security rule.
		/// </summary>
		public virtual string Comment { 
			get {
				return _comment;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "comment"); 
				}
				_comment = value;
			}
		}
		

		/// <summary>
		/// Required. True indicates that the security rule is disabled.
		/// </summary>
		public virtual bool Disabled { 
			get {
				return _disabled;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "disabled"); 
				}
				_disabled = value;
			}
		}
		

		/// <summary>
		/// Required. The context of the rule: GARVORA, Hub or both.
		/// </summary>
		public virtual RuleContextEnum RuleContext { 
			get {
				return _ruleContext;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "ruleContext"); 
				}
				_ruleContext = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Required. Identifier provided to the rule during seed creation.
		/// </summary>
		public virtual System.Guid SeedId { 
			get {
				return _seedId;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "seedId"); 
				}
				_seedId = value;
			}
		}
		

		/// <summary>
		/// Readonly in mutable object. Required. Version number of the seed where the rule was defined.
		/// </summary>
		public virtual int Version { 
			get {
				return _version;
			}
			set {
				if(Immutable)
				{
					throw InMemorySetException("SystemRule", "version"); 
				}
				_version = value;
			}
		}
		

		/// <summary>
		/// Adds a TagId object to the collection.<br />
		/// </summary>
		public void TagsIdsAddId(System.Guid id)
		{
			// Locks on the id list, as the cached Tags getter does; adding an existing id is a
			// no-op.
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
			// Deleting an absent id is a no-op.
			lock(TagsIds)
			{
				if(TagsIds.Contains(id))
				{
					TagsIds.Remove(id);
				}
			}
		}
		
		/// <summary>
		/// Tags for the rule. Readonly in mutable object.
		/// </summary>
		public virtual System.Collections.Generic.List<Tag> Tags { 
			// Immutable views resolve TagsIds through _cache on each read; mutable copies return
			// _tags.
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
					throw InMemorySetException("SystemRule", "tags"); 
				}
				_tags = value;
			}
		}
		
		/// <summary>
		/// Type defaults to "Custom" and context to BothGarvovexSenseAndGARVORA; Actions is 0, SeedId and
		/// Version start empty and zero.
		/// </summary>
		public InnerSystemRule()
		{
			// Init properties
			_id = new System.Guid();
			_createdDate = DateTimeUtilities.SQLMinValue;
			_modifiedDate = DateTimeUtilities.SQLMinValue;
			_modifiedByUserName = "";
			_category = "";
			_subcategory = "";
			_type = "Custom";
			_name = "";
			_rule = "";
			_resourceFilter = "";
			_actions = 0;
			_comment = "";
			_disabled = false;
			_ruleContext = RuleContextEnum.BothGarvovexSenseAndGARVORA;
			_seedId = new System.Guid();
			_version = 0;
			_tags = new System.Collections.Generic.List<Tag>(); 

		}
		/// <summary>
		/// Creates a mutable copy of the current object.
		/// </summary>
		public InnerSystemRule ToMutable()
		{
			// Editable objects are returned themselves, not copied.
			if(!Immutable)
			{
				return this;
			}
		
			InnerSystemRule newEntity = new InnerSystemRule();
			// The copy keeps the cache so its tags can still be resolved.
			newEntity._cache = _cache;
			newEntity.ID = this.ID;
			newEntity.CreatedDate = this.CreatedDate;
			newEntity.ModifiedDate = this.ModifiedDate;
			newEntity.ModifiedByUserName = this.ModifiedByUserName;
			newEntity.Category = this.Category;
			newEntity.Subcategory = this.Subcategory;
			newEntity.Type = this.Type;
			newEntity.Name = this.Name;
			newEntity.Rule = this.Rule;
			newEntity.ResourceFilter = this.ResourceFilter;
			newEntity.Actions = this.Actions;
			newEntity.Comment = this.Comment;
			newEntity.Disabled = this.Disabled;
			newEntity.RuleContext = this.RuleContext;
			newEntity.SeedId = this.SeedId;
			newEntity.Version = this.Version;
			// Tags are read through the cache and each is copied to its mutable form.
			foreach(Tag propertyValue in this.Tags)
			{
				newEntity.Tags.Add(propertyValue.ToMutable());
			}
			// Privileges is shared by reference.
			newEntity.Privileges = this.Privileges;

			// Done last, since the setters above throw on an immutable object.
			newEntity.Immutable = false;		
			return newEntity;
		}

		/// <summary>
		/// This rule exposes no related ids; any name yields Guid.Empty.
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
