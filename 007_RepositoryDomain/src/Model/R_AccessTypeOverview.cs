/*
 * Models a token and access summary as two serializable resources. One is the overview, with token
 * counts and five nested detail objects. The other is the analyzer-time detail, with minute
 * counts; its FullName AccessTypeOverview.AnalyzerTimeAccessDetails nests its schema path under
 * the overview. Both use the shared constructor chain: defaults, then Init(false), then an
 * optional Copy from a repository object.
 */
namespace Repository.Domain.Model
{
    using System.Linq;
    using System.Runtime.Serialization;

    using Garvovex.Sense.ExtendedFramework.Reflection;

    using global::Repository.Domain.Attributes;
    using global::Repository.Domain.Model.Interfaces;
    using Garvovex.Sense.Common.Serialization;


    [DataContract]
    [Resource(Name = "AccessTypeOverview", FullName = "AccessTypeOverview", Operations = Operations.All)]
    public class AccessTypeOverview: AbstractSchemaPathObject
    {
        [DataMember(Name = "totalTokens")]
        public int TotalTokens { get; set; }

        [DataMember(Name = "availableTokens")]
        public int AvailableTokens { get; set; }

        [DataMember(Name = "tokensEnabled")]
        public bool TokensEnabled { get; set; }

        [DataMember(Name = "userAccess")]
        public virtual AccessTypeOverviewUserAccessDetails UserAccess { get; set; }

        [DataMember(Name = "loginAccess")]
        public virtual AccessTypeOverviewLoginAccessDetails LoginAccess { get; set; }

        [DataMember(Name = "professionalAccess")]
        public virtual AccessTypeOverviewDetails ProfessionalAccess { get; set; }

        [DataMember(Name = "analyzerAccess")]
        public virtual AccessTypeOverviewDetails AnalyzerAccess { get; set; }

        [DataMember(Name = "analyzerTimeAccess")]
        public virtual AccessTypeOverviewAnalyzerTimeAccessDetails AnalyzerTimeAccess { get; set; }


        /// <summary>
        /// Sets nothing, so counts are 0, flags are false and the five detail references are null.
        /// </summary>
        public AccessTypeOverview()
        {


















        }
        /// <summary>
        /// Calls this(false), so the detail objects stay null unless the Copy hook fills them.
        /// </summary>
        public AccessTypeOverview(IRepositoryObject repositoryObject) :
            this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public AccessTypeOverview(bool populateExtensively) :
            this()
        {
            this.Init(false);
            // The nested details are created only here, each as a separate instance.
            // ProfessionalAccess and AnalyzerAccess share a type but not an object, so a change to
            // one leaves the other unchanged.
            if (populateExtensively)
            {
                
                UserAccess = new AccessTypeOverviewUserAccessDetails();
                LoginAccess = new AccessTypeOverviewLoginAccessDetails();
                ProfessionalAccess = new AccessTypeOverviewDetails();
                AnalyzerAccess = new AccessTypeOverviewDetails();
                AnalyzerTimeAccess = new AccessTypeOverviewAnalyzerTimeAccessDetails();
            }
        }

        public void Init(bool initOptional)
        {
        }
    }

    /// <summary>
    /// Its SchemaPath comes from this FullName, so its property paths read
    /// AccessTypeOverview.AnalyzerTimeAccessDetails followed by the property's public name.
    /// </summary>
    [DataContract]
    [Resource(Name = "AnalyzerTimeAccessDetails", FullName = "AccessTypeOverview.AnalyzerTimeAccessDetails", Operations = Operations.All)]
    public class AccessTypeOverviewAnalyzerTimeAccessDetails: AbstractSchemaPathObject
    {
        [DataMember(Name = "enabled")]
        public bool Enabled { get; set; }

        [DataMember(Name = "allocatedMinutes")]
        public int AllocatedMinutes { get; set; }

        [DataMember(Name = "usedMinutes")]
        public int UsedMinutes { get; set; }

        [DataMember(Name = "unavailableMinutes")]
        public int UnavailableMinutes { get; set; }


        /// <summary>
        /// All four values start at their defaults: false and 0 minutes.
        /// </summary>
        public AccessTypeOverviewAnalyzerTimeAccessDetails()
        {









        }
        public AccessTypeOverviewAnalyzerTimeAccessDetails(IRepositoryObject repositoryObject) :
            this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public AccessTypeOverviewAnalyzerTimeAccessDetails(bool populateExtensively) :
            this()
        {
            this.Init(false);
        }

        public void Init(bool initOptional)
        {
        }
    }
}
