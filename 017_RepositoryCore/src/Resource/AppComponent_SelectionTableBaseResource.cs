/*
 * Fixes SelectionTableBaseResource to IAppComponent and declares nothing else, leaving all
 * handling to the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Read and table routes over every type that implements IAppComponent.
    /// </summary>
    internal class AppComponent_SelectionTableBaseResource : SelectionTableBaseResource<global::Repository.Domain.Model.IAppComponent>, IAppComponent_SelectionTableBaseResource
    {
        /// <summary>
        /// Unlike the per-type resources it receives an IDynamicModelRepository and a
        /// TableDefinition repository instead of a typed model repository, passing them unchanged
        /// to the base.
        /// </summary>
        public AppComponent_SelectionTableBaseResource(IDynamicModelRepository dynamicModelRepository, IModelRepository<TableDefinition> tableDefinitionRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(dynamicModelRepository, tableDefinitionRepository, expressionBuilder, sorter)
        {
        }
    }
}
