/*
 * Defines a data-contract resource that pairs a terms acceptance with a license, and the
 * parameterless constructor leaves both null. The repository-object constructor goes through the
 * false overload to Init, then calls Copy with the source object and this instance. Passing true
 * instead creates a new TermsAcceptance and a new License.
 */
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System.Linq;
using System.Runtime.Serialization;

namespace Repository.Domain.Model
{
    [DataContract]
    [Resource(Name = "DataMarketLicenseBundle", FullName = "DataMarketLicenseBundle",
    Operations = Operations.All)]
    public class DataMarketLicenseBundle : AbstractSchemaPathObject
    {

        [DataMember(Name = "termsAcceptance")]
        public virtual TermsAcceptance TermsAcceptance { get; set; }

        [DataMember(Name = "license")]
        public virtual License License { get; set; }

        public DataMarketLicenseBundle()
        {

        }

        public DataMarketLicenseBundle(IRepositoryObject repositoryObject) : this(false)
        {
            Copy(repositoryObject, this);
        }

        public DataMarketLicenseBundle(bool populateExtensively) : this()
        {
            Init(false);

            // With false, both properties stay null, so callers must handle null TermsAcceptance
            // and License.
            if (populateExtensively)
            {
                TermsAcceptance = new TermsAcceptance();
                License = new License();
            }
        }

        public void Init(bool initOptional)
        {

        }
    }
}
