using System.Resources;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// An object that is used in <c>Garvovex.Engine.Communication.Json.InternalRequest.EngineJsonRequestGenericRuleEvaluation</c> only.
    /// </summary>
    [Resource(Name = "GenericRuleResourceProperties", FullName = "GenericRuleResourceProperties", Operations = Operations.All)]
    [System.Runtime.Serialization.DataContract]
    public class GenericRuleResourceProperties : AbstractSchemaPathObject
    {
        /// <summary>
        /// Resource type to apply additional properties to.
        /// </summary>
        [DataMember(Name = "resourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// Additional resource properties to include for this resource type.
        /// </summary>
        [DataMember(Name = "properties")]
        public virtual string[] Properties { get; set; }

        public GenericRuleResourceProperties()
        {
            // ResourceType starts as an empty string and Properties as a zero-length array, so a
            // default entry requests no extra properties.
            ResourceType = "";
            Properties = new string[0];
        }

        /// <summary>
        /// A new instance of GenericRuleResourceProperties class based on an instance of a <c>Repository.Domain.Model.GenericRuleResourceProperties</c> class
        /// </summary>
        /// <param name="repositoryObject">The <c>Repository.Domain.Model</c> instance used to populate the new instance of the <c>Repository.Domain.Model.GenericRuleResourceProperties</c> class.</param>
        public GenericRuleResourceProperties(IRepositoryObject repositoryObject)
            : this(false)
        {
            Copy(repositoryObject, this);
        }

        /// <summary>
        /// A new instance of GenericRuleResourceProperties class.
        /// </summary>
        /// <param name="populateExtensively">True to populate the class with all of its properties, including arrays of other objects used in the class. False to only populate it
        /// with the default values</param>
        public GenericRuleResourceProperties(bool populateExtensively)
            : this()
        {
            // This class has no nested objects, so populateExtensively changes nothing here.
            Init(false);
        }

        public void Init(bool initOptional)
        {
        }

    }
}
