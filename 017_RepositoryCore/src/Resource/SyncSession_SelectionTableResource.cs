/*
 * Exposes SyncSession records through the shared selection and table machinery; the class only
 * fixes the generic argument and passes its dependencies on, so behaviour changes belong in
 * SelectionTableResource.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for SyncSession, served by the generic selection resource.
    /// </summary>
    internal class SyncSession_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.SyncSession>, ISyncSession_SelectionTableResource
    {
        /// <summary>
        /// Model types carry global:: because, inside Repository.Core, a bare Repository would bind
        /// to the Repository.Core.Repository namespace.
        /// </summary>
        public SyncSession_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.SyncSession> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.SyncSession> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
