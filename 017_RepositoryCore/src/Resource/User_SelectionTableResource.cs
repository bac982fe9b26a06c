/*
 * Routes User selections and tables through the generic SelectionTableResource without adding
 * behaviour.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for User, served by the generic selection resource.
    /// </summary>
    internal class User_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.User>, IUser_SelectionTableResource
    {
        /// <summary>
        /// Model references use global:: because a bare Repository inside Repository.Core names the
        /// Repository.Core.Repository namespace; the five dependencies are forwarded to the base as
        /// received.
        /// </summary>
        public User_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.User> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.User> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
