/*
 * Carries build and deployment information (build version and date, database provider, node type
 * and three deployment flags) as a serializable resource named About. Its constructors chain so
 * that defaults are set first, then Init runs, then an optional copy from another repository
 * object.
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
    [Resource(Name = "About", FullName = "About", Operations = Operations.All)]
    public class About: AbstractSchemaPathObject
    {
        [DataMember(Name = "buildVersion")]
        public string BuildVersion { get; set; }

        [DataMember(Name = "buildDate")]
        public string BuildDate { get; set; }

        [DataMember(Name = "databaseProvider")]
        public string DatabaseProvider { get; set; }

        [DataMember(Name = "nodeType")]
        public NodeTypeEnum NodeType { get; set; }

        [DataMember(Name = "sharedPersistence")]
        public bool SharedPersistence { get; set; }

        [DataMember(Name = "requiresBootstrap")]
        public bool RequiresBootstrap { get; set; }

        [DataMember(Name = "singleNodeOnly")]
        public bool SingleNodeOnly { get; set; }


        /// <summary>
        /// String properties start as empty strings rather than null, and NodeType keeps its enum
        /// default.
        /// </summary>
        public About()
        {





            BuildVersion = "";

            BuildDate = "";

            DatabaseProvider = "";

            SharedPersistence = false;

            RequiresBootstrap = false;

            SingleNodeOnly = false;
        }
        /// <summary>
        /// Runs About() and then Init(false), then the inherited Copy hook from
        /// AbstractSchemaPathObject, which About does not override.
        /// </summary>
        public About(IRepositoryObject repositoryObject) :
            this(false)
        {
            this.Copy(repositoryObject, this);
        }

        public About(bool populateExtensively) :
            this()
        {
            this.Init(false);
        }

        public void Init(bool initOptional)
        {
        }
    }
}
