/*
 * A serializable settings contract: a list of test notification types and a URI string, both set
 * to empty values by the constructor so neither is null until a caller assigns null.
 */
using System;
using Repository.Domain.Attributes;

using System.Runtime.Serialization;
using System.Collections.Generic;

using Repository.Domain.Validation;
using Repository.Domain.Model.Interfaces;


using System.ComponentModel.DataAnnotations;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;


using System.Linq; 


// additional usings



namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "TestNotificationSettings", 
        FullName = "TestNotificationSettings", 
        Operations = Operations.All)]
    public class TestNotificationSettings: AbstractSchemaPathObject
    {

[DataMember(Name = "types")]
public virtual List<TestNotificationType> Types { get; set; }


[DataMember(Name = "uri")]
public string Uri { get; set; }
        
        
        public TestNotificationSettings()
        {

            // An empty list rather than null, so callers can add types without a null check.
            Types = new List<TestNotificationType>();

            Uri = "";

        }
        
        
        
        
        
        
        
        
        /// <summary>
        /// Defaults are set by this(false) first, then the base Copy overwrites them from
        /// repositoryObject.
        /// </summary>
        public TestNotificationSettings(IRepositoryObject repositoryObject):this(false)
        {
            this.Copy(repositoryObject ,this);
        }
        
        public TestNotificationSettings(bool populateExtensively)
            : this()
        {
            // Init is empty, so populateExtensively changes nothing here.
            this.Init(false);
        }
        
        public void Init(bool initOptional)
        {
        }
        
        
        
        
        
        
        
    }
}
