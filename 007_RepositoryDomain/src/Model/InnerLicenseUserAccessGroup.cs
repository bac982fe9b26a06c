/*
 * Keeps a named group record whose setters are all guarded by the Immutable flag. While the flag
 * is false they write their fields, and once it is true each one throws the exception built by
 * InMemorySetException. ToMutable returns an editable copy of a read-only instance. The type holds
 * no related objects, so the copy is a field-by-field transfer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using Garvovex.Sense.ExtendedFramework;

namespace Repository.Domain.Model
{ 
    public class InnerLicenseUserAccessGroup : AbstractRepositoryRootObject
    { 	 
	    public bool Immutable;
	    public global::Repository.Domain.Model.Interfaces.ICachedEntity _cache;
	    public System.Guid _id;
	    public System.DateTime _createdDate;
	    public System.DateTime _modifiedDate;
	    public string _modifiedByUserName;
	    public string _name;
	    public override System.Guid ID
	    {
		    get { 
			    return _id; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessGroup", "id");
			    }			
			    _id = value;
		    }
	    }
	    public override System.DateTime CreatedDate
	    {
		    get { 
			    return _createdDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessGroup", "createdDate");
			    }			
			    _createdDate = value;
		    }
	    }
	    public override System.DateTime ModifiedDate
	    {
		    get { 
			    return _modifiedDate; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessGroup", "modifiedDate");
			    }			
			    _modifiedDate = value;
		    }
	    }
	    public override string ModifiedByUserName
	    {
		    get { 
			    return _modifiedByUserName; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessGroup", "modifiedByUserName");
			    }			
			    _modifiedByUserName = value;
		    }
	    }
	    public virtual string Name
	    {
		    get { 
			    return _name; 
		    }
		    set
		    {
			    if(Immutable)
			    {
				    throw InMemorySetException("LicenseUserAccessGroup", "name");
			    }			
			    _name = value;
		    }
	    }
	


        /// <summary>
        /// Name and the user name start as empty strings and both dates start at SQLMinValue, so a
        /// fresh instance has no null strings.
        /// </summary>
        public            
	    InnerLicenseUserAccessGroup()
        {
            _id = default(System.Guid);
		    _createdDate = DateTimeUtilities.SQLMinValue;
		    _modifiedDate = DateTimeUtilities.SQLMinValue;
		    _modifiedByUserName = "";
		    _name = "";
	    }
				/// <summary>
				/// The object initializer assigns in the order written. The new instance's
				/// Immutable stays false throughout, so every guarded setter in it accepts its
				/// value. An already mutable instance is returned as is.
				/// </summary>
				public InnerLicenseUserAccessGroup ToMutable()
			{
				if(!Immutable)
				{
					return(this);
				}
				var mutable = new InnerLicenseUserAccessGroup() {
				_cache = _cache,
				ID = ID,
				CreatedDate = CreatedDate,
				ModifiedDate = ModifiedDate,
				ModifiedByUserName = ModifiedByUserName,
				Name = Name,
				Privileges = Privileges,
				Immutable = false};
				return mutable;
			}
	
		/// <summary>
		/// Returns Guid.Empty for any propertyName.
		/// </summary>
		public override Guid GetRelatedObjectID(string propertyName)
		{
			return Guid.Empty;
		}

		public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
		{
			return new List<Tuple<Type, Guid>>();
		}
    } 
}
