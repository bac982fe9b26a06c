/*
 * Closes CrudResource over the AppDataSegment model and makes it available as
 * IAppDataSegment_CrudResource; it declares nothing beyond its constructor, so every operation is
 * the inherited one.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for AppDataSegment, served by the generic CRUD resource.
    /// </summary>
    internal class AppDataSegment_CrudResource : CrudResource<global::Repository.Domain.Model.AppDataSegment>, IAppDataSegment_CrudResource
    {
        /// <summary>
        /// Forwards all three dependencies to the base as given; the repository must be typed to
        /// AppDataSegment to match the model the base works on.
        /// </summary>
        public AppDataSegment_CrudResource(IModelRepository<global::Repository.Domain.Model.AppDataSegment> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
