/*
 * Binds SelectionTableResource to Extension with no members of its own; Extension_CrudResource and
 * Extension_DefaultResource sit beside it for the same type.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for Extension, served by the generic selection resource.
    /// </summary>
    internal class Extension_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.Extension>, IExtension_SelectionTableResource
    {
        /// <summary>
        /// Takes the entity, Selection and table repositories plus expression builder and sorter,
        /// and forwards them all to the base.
        /// </summary>
        public Extension_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.Extension> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.Extension> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
