/*
 * Gives OdagModelGroup its selection and table routes by inheriting SelectionTableResource.
 * Nothing is overridden, so any change to this behaviour belongs in the shared base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagModelGroup, served by the generic selection resource.
    /// </summary>
    internal class OdagModelGroup_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagModelGroup>, IOdagModelGroup_SelectionTableResource
    {
        /// <summary>
        /// Forwards the entity repository, the Selection repository, the table repository, the
        /// expression builder and the sorter, in that order. The table repository must be typed to
        /// OdagModelGroup.
        /// </summary>
        public OdagModelGroup_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagModelGroup> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagModelGroup> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
