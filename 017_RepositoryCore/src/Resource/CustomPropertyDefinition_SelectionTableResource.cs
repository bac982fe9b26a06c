/*
 * Closes the generic selection-and-table resource over CustomPropertyDefinition behind
 * ICustomPropertyDefinition_SelectionTableResource. The class declares no logic beyond its
 * constructor, so any change to how selections or tables behave must be made in the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for CustomPropertyDefinition, served by the generic selection resource.
    /// </summary>
    internal class CustomPropertyDefinition_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.CustomPropertyDefinition>, ICustomPropertyDefinition_SelectionTableResource
    {
        /// <summary>
        /// Passes all five dependencies to the base without change. Only the selection repository
        /// is typed on the shared Selection model rather than on CustomPropertyDefinition.
        /// </summary>
        public CustomPropertyDefinition_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.CustomPropertyDefinition> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.CustomPropertyDefinition> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
