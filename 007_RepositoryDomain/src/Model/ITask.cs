/*
 * Contract shared by tasks: a name, a Reload, ExternalProgram or UserSync type, an enabled flag, a
 * session timeout, a retry limit and tags. Tags is a settable, mutable List.
 */
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [BaseInterface]
    public interface ITask : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        string Name { get; set; }
        TaskTypeEnum TaskType { get; set; }
        bool Enabled { get; set; }
        int TaskSessionTimeout { get; set; }
        int MaxRetries { get; set; }
        List<Tag> Tags { get; set; }
    }
}
