/*
 * Selection and table routes for RepositoryService come entirely from the generic base, which this
 * class closes over the model type without adding members.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for RepositoryService, served by the generic selection resource.
    /// </summary>
    internal class RepositoryService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.RepositoryService>, IRepositoryService_SelectionTableResource
    {
        /// <summary>
        /// Selection resolves through the using of Repository.Domain.Model, while the entity type
        /// is written with global:: so the Repository.Core.Repository namespace cannot capture its
        /// path. The base receives every argument as given.
        /// </summary>
        public RepositoryService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.RepositoryService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.RepositoryService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
