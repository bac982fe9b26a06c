/*
 * Binds the generic CRUD resource to AnalyticConnection and adds no members; all behaviour lives
 * in CrudResource.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AnalyticConnection, served by the generic CRUD resource.
    /// </summary>
    internal class AnalyticConnection_CrudResource : CrudResource<global::Repository.Domain.Model.AnalyticConnection>, IAnalyticConnection_CrudResource
    {
        /// <summary>
        /// The repository, expression builder and sorter pass to the base constructor untouched.
        /// </summary>
        public AnalyticConnection_CrudResource(IModelRepository<global::Repository.Domain.Model.AnalyticConnection> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
