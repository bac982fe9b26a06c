/*
 * Binds the generic selection and table resource to OdagRequest. The class holds no state of its
 * own, and the base does all filtering, sorting and table work with the collaborators it receives.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagRequest, served by the generic selection resource.
    /// </summary>
    internal class OdagRequest_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagRequest>, IOdagRequest_SelectionTableResource
    {
        /// <summary>
        /// A pass-through constructor whose argument order must match the base's. The
        /// Selection-typed repository cannot be swapped with the OdagRequest-typed ones without
        /// breaking compilation.
        /// </summary>
        public OdagRequest_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagRequest> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagRequest> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
