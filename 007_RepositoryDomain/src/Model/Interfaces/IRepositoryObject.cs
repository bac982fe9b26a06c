namespace Repository.Domain.Model.Interfaces
{
    /// <summary>
    /// An entity kept in the repository: it has a schema path and is persisted (ID, audit fields,
    /// property values, related entities). AbstractRepositoryObject implements it; ModelRegistry
    /// registers every model class that does.
    /// </summary>
    public interface IRepositoryObject : IBaseObject, ISchemaPathObject, IPersistableObject
    {
    }
}
