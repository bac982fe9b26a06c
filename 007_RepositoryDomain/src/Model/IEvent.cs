/*
 * Contract for a named repository event that can be switched on or off, is of Schema or Composite
 * kind, and may reference a reload, user sync or external program task.
 */
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [BaseInterface]
    public interface IEvent : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        EventTypeEnum EventType { get; set; }
        ReloadTask ReloadTask { get; set; }
        UserSyncTask UserSyncTask { get; set; }
        ExternalProgramTask ExternalProgramTask { get; set; }
    }
}
