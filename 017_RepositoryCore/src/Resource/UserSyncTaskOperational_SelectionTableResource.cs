/*
 * Gives UserSyncTaskOperational the shared selection and table resource; a separate CRUD resource
 * covers the same model, and each builds on its own generic base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for UserSyncTaskOperational, served by the generic selection resource.
    /// </summary>
    internal class UserSyncTaskOperational_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.UserSyncTaskOperational>, IUserSyncTaskOperational_SelectionTableResource
    {
        /// <summary>
        /// Unlike the CRUD resource for this model, which takes three dependencies, this one also
        /// needs the Selection repository and the UserSyncTaskOperational table repository.
        /// </summary>
        public UserSyncTaskOperational_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.UserSyncTaskOperational> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.UserSyncTaskOperational> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
