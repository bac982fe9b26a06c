using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    // Abstraction of app components (media, data, etc. members of an entire app qvf)
    [BaseInterface]
    public interface IAppComponent : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        /// <summary>
        /// App components share these members whatever the component kind, and each refers back to
        /// its owning App and its stored File.
        /// </summary>
        string Name { get; set; }
        string EngineObjectId { get; set; }

        App App { get; set; }
        /// <summary>
        /// ContentHash and Size describe the component's stored content.
        /// </summary>
        string ContentHash { get; set; }
        FileReference File { get; set; }
        long Size { get; set; }
    }
}
