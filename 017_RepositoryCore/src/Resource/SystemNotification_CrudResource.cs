/*
 * Gives SystemNotification the generic CRUD behaviour of CrudResource, with nothing added or
 * overridden.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for SystemNotification, served by the generic CRUD resource.
    /// </summary>
    internal class SystemNotification_CrudResource : CrudResource<global::Repository.Domain.Model.SystemNotification>, ISystemNotification_CrudResource
    {
        /// <summary>
        /// Only the typed repository, expression builder and sorter are needed, unlike the
        /// selection resources, which also take selection and table repositories.
        /// </summary>
        public SystemNotification_CrudResource(IModelRepository<global::Repository.Domain.Model.SystemNotification> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
