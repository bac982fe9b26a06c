using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Garvovex.Sense.ExtendedFramework;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Common.CommandTrees;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Repository.Domain;
using System.ComponentModel.DataAnnotations.Schema;
using Repository.Domain;
using Repository.Domain.Exceptions;
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Inner class that expose internal properties that are virtualized (and thus has internal references in them which limits mockablity)
    /// </summary>   
public class InnerSharedContentMetaData : AbstractRepositoryObject
{
    //ivars
    public  bool Immutable; public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache; public System.Guid _id; public System.DateTime _createdDate; public System.DateTime _modifiedDate; public string _modifiedByUserName; public System.String _key; public System.String _value; public global::Repository.Domain.Model.SharedContent _SharedContent; public System.Guid SharedContentId;
	/// <summary>
/// Gets or sets the  Id of the SharedContentMetaData. 
/// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public override  System.Guid ID
        {
            // Returns the backing field in both modes; only the setter checks Immutable.
            get { return _id; }
            set {
			// Every setter follows this rule: on an immutable instance any assignment throws. Edit
			// the copy returned by ToMutable instead.
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "id" );
				_id = value; }
        }
	/// <summary>
/// Gets or sets the creation date of the SharedContentMetaData. 
/// This information is read only 
/// </summary>
        public override  System.DateTime CreatedDate
        {
            get { return _createdDate; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "createdDate" );
				_createdDate = value; }
        }
	/// <summary>
/// Gets or sets the value that holds information about when the  SharedContentMetaData instance was last changed
/// </summary>
        public override  System.DateTime ModifiedDate
        {
            get { return _modifiedDate; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "modifiedDate" );
				_modifiedDate = value; }
        }
	/// <summary>
/// Gets or sets the value that that holds the Windows user that last changed the SharedContentMetaData instance.
/// </summary>
        public override  string ModifiedByUserName
        {
            get { return _modifiedByUserName; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "modifiedByUserName" );
				_modifiedByUserName = value; }
        }
	/// <summary>
/// Gets or sets the  Key of the SharedContentMetaData. 
/// </summary>
        
        public virtual  System.String Key
        {
            get { return _key; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "key" );
				_key = value; }
        }

	/// <summary>
/// Gets or sets the  Value of the SharedContentMetaData. 
/// </summary>
        
        public virtual  System.String Value
        {
            get { return _value; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "value" );
				_value = value; }
        }

    	/// <summary>
/// Gets or sets the  SharedContent of the SharedContentMetaData. 
/// </summary>
		[Newtonsoft.Json.JsonIgnoreAttribute]
		
[System.ComponentModel.DataAnnotations.Schema.ForeignKey("SharedContentId")]		
[System.ComponentModel.DataAnnotations.Required]
		
        public virtual  global::Repository.Domain.Model.SharedContent SharedContent
        {
            // An immutable instance resolves the parent from the cache by SharedContentId on every
            // read. A mutable instance returns the field and ignores the ID.
            get { if (Immutable) return _cache.Get<SharedContent>(SharedContentId); else return _SharedContent; }
            set {
			if (Immutable)
				throw InMemorySetException("SharedContentMetaData", "SharedContent" );
			else
			 _SharedContent = value; }
        }

        /// <summary>
        /// Assigns only when the ID differs, and does not update the _SharedContent field.
        /// </summary>
        public void SharedContentIdSetId( System.Guid id)
        {
			if (SharedContentId != id)  {
             SharedContentId = id;
			}
        }

        /// <summary>
        /// Key and value start as empty strings, the ID as Guid.Empty and the dates as the SQL
        /// minimum.
        /// </summary>
        public InnerSharedContentMetaData (): base()   
		{
		_id = new System.Guid() ;
		_createdDate = DateTimeUtilities.SQLMinValue;
		_modifiedDate = DateTimeUtilities.SQLMinValue;
		_modifiedByUserName = "";
		_key = "";
		_value = "";
		}

        /// <summary>
        /// Returns the same instance when it is already mutable. Otherwise it copies the values
        /// with an object initializer, in which the setters run before Immutable is set to false.
        /// The setters do not throw because a new instance starts mutable.
        /// </summary>
        public InnerSharedContentMetaData ToMutable()
        {
            if (!Immutable)
			{
			return this;
			}
            return new InnerSharedContentMetaData {
                _cache = this._cache,
ID = this.ID,
CreatedDate = this.CreatedDate,
ModifiedDate = this.ModifiedDate,
ModifiedByUserName = this.ModifiedByUserName,
Key = this.Key,
Value = this.Value,
SharedContent = this.SharedContent,
Immutable = false};
        }
        
public override Guid GetRelatedObjectID(string propertyName)
{
return System.Guid.Empty;
}
				/// <summary>
		/// Returns list of entities which are associated with entity for rules evaluation
		/// </summary>
		/// <returns>list of entities</returns>
		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities ()
		        {				return new List<Tuple<Type, Guid>>();
		        }
    }
}
