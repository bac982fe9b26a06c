/*
 * Binds the generic CRUD resource to CustomPropertyDefinition and exposes it as
 * ICustomPropertyDefinition_CrudResource. With no members added, all CRUD handling stays in the
 * base.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for CustomPropertyDefinition, served by the generic CRUD resource.
    /// </summary>
    internal class CustomPropertyDefinition_CrudResource : CrudResource<global::Repository.Domain.Model.CustomPropertyDefinition>, ICustomPropertyDefinition_CrudResource
    {
        /// <summary>
        /// Hands the repository, the expression builder and the sorter straight to the base
        /// constructor.
        /// </summary>
        public CustomPropertyDefinition_CrudResource(IModelRepository<global::Repository.Domain.Model.CustomPropertyDefinition> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
