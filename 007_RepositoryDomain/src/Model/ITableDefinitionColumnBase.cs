/*
 * Contract for one column of a table definition: a name, a ColumnTypeEnum kind, a definition
 * string and a System.Type, on the shared repository base interfaces.
 */
using System;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
    [BaseInterface]
    public interface ITableDefinitionColumnBase : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        string Name { get; set; }
        ColumnTypeEnum ColumnType { get; set; }
        string Definition { get; set; }
        Type Type { get; set; }
    }
}
