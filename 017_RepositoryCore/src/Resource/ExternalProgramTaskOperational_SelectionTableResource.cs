/*
 * Binds SelectionTableResource to ExternalProgramTaskOperational; the interface contract is met
 * entirely by inherited members.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ExternalProgramTaskOperational, served by the generic selection resource.
    /// </summary>
    internal class ExternalProgramTaskOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ExternalProgramTaskOperational>, IExternalProgramTaskOperational_SelectionTableResource
    {
        /// <summary>
        /// The entity repository and table repository must both be typed to
        /// ExternalProgramTaskOperational, while Selection records come from their own repository;
        /// all five arguments are forwarded unchanged and in order to the base.
        /// </summary>
        public ExternalProgramTaskOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ExternalProgramTaskOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ExternalProgramTaskOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
