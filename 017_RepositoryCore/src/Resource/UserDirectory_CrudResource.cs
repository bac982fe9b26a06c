/*
 * Binds the generic CRUD resource to UserDirectory and to its interface; this class defines no
 * fields, methods or overrides.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for UserDirectory, served by the generic CRUD resource.
    /// </summary>
    internal class UserDirectory_CrudResource : CrudResource<global::Repository.Domain.Model.UserDirectory>, IUserDirectory_CrudResource
    {
        /// <summary>
        /// Only forwards its three dependencies to the base, in the base's own order, and adds no
        /// checks or state.
        /// </summary>
        public UserDirectory_CrudResource(IModelRepository<global::Repository.Domain.Model.UserDirectory> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
