/*
 * Binds UserSyncTask to SelectionTableResource; the constructor is the class's only member, so any
 * behaviour change for UserSyncTask selections belongs in the base or in an override added here.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for UserSyncTask, served by the generic selection resource.
    /// </summary>
    internal class UserSyncTask_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.UserSyncTask>, IUserSyncTask_SelectionTableResource
    {
        /// <summary>
        /// Dependencies are typed for UserSyncTask apart from the Selection repository, and all
        /// five reach the base untouched.
        /// </summary>
        public UserSyncTask_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.UserSyncTask> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.UserSyncTask> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
