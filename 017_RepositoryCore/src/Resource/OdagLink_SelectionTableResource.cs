/*
 * Closes SelectionTableResource over OdagLink, so selection and table handling for it lives
 * entirely in the base class. The body only forwards constructor arguments.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagLink, served by the generic selection resource.
    /// </summary>
    internal class OdagLink_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagLink>, IOdagLink_SelectionTableResource
    {
        /// <summary>
        /// The two IModelRepository parameters differ in their type argument, OdagLink against
        /// Selection. Reordering them is a compile error rather than a silent mix-up.
        /// </summary>
        public OdagLink_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagLink> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagLink> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
