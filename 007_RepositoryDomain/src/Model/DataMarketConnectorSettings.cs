/*
 * Defines a data-contract resource that holds a customer ID, a terms acceptance and a list of
 * package names, serialized under camel-case member names. The constructors chain together. The
 * repository-object constructor calls the false overload. That overload runs the parameterless
 * constructor, which sets an empty ID and an empty array, and then calls Init. Last, Copy is
 * called with the source object and this instance.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "DataMarketConnectorSettings", FullName = "DataMarketConnectorSettings",
    Operations = Operations.All)]
    public class DataMarketConnectorSettings : AbstractSchemaPathObject
    {
        [DataMember(Name = "customerID")]
        public string CustomerID { get; set; }

        [DataMember(Name = "termsAcceptance")]
        public virtual TermsAcceptance TermsAcceptance { get; set; }

        [DataMember(Name = "packages")]
        public virtual string[] Packages { get; set; }

        public DataMarketConnectorSettings()
        {
            CustomerID = "";
            Packages = new string[0];
        }

        public DataMarketConnectorSettings(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        public DataMarketConnectorSettings(bool populateExtensively) : this()
        {
            Init(false);

            // Only a true flag creates a TermsAcceptance. Otherwise it stays null, while
            // CustomerID and Packages keep their non-null empty defaults.
            if (populateExtensively)
            {
                TermsAcceptance = new TermsAcceptance();
            }
        }


        public void Init(bool initOptional)
        {

        }
    }
}
