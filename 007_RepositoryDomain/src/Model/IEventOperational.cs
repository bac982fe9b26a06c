/*
 * Contract for an event's operational record, holding how many times it was triggered, on the
 * shared repository base interfaces.
 */
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [BaseInterface]
    public interface IEventOperational : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        int TimesTriggered { get; set; }
    }
}
