/*
 * Reuses the generic selection-and-table resource for ReloadTaskOperational; with no members of
 * its own, all selection and table handling belongs to the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for ReloadTaskOperational, served by the generic selection resource.
    /// </summary>
    internal class ReloadTaskOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.ReloadTaskOperational>, IReloadTaskOperational_SelectionTableResource
    {
        /// <summary>
        /// The base needs three repositories: one for ReloadTaskOperational records, one for
        /// Selection records, and a table repository for ReloadTaskOperational. These, the
        /// expression builder and the sorter are forwarded unchanged.
        /// </summary>
        public ReloadTaskOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.ReloadTaskOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.ReloadTaskOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
