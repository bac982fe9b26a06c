/*
 * Serves selection and table requests for OdagService through the inherited
 * SelectionTableResource. The class only names the entity type and supplies the base's
 * dependencies.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagService, served by the generic selection resource.
    /// </summary>
    internal class OdagService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagService>, IOdagService_SelectionTableResource
    {
        /// <summary>
        /// Hands all five arguments to the base unchanged. The entity type is spelled with global::
        /// because a bare Repository could bind to the nearer Repository.Core.Repository namespace.
        /// </summary>
        public OdagService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
