/*
 * Makes UserDirectory available through the generic selection and table resource, holding no
 * fields and overriding nothing.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for UserDirectory, served by the generic selection resource.
    /// </summary>
    internal class UserDirectory_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.UserDirectory>, IUserDirectory_SelectionTableResource
    {
        /// <summary>
        /// Passes its UserDirectory repository, Selection repository, UserDirectory table
        /// repository, expression builder and sorter unchanged to the base; nothing is checked or
        /// stored in this class.
        /// </summary>
        public UserDirectory_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.UserDirectory> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.UserDirectory> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
