/*
 * Serves selection and table operations for OdagLinkUsage through the inherited
 * SelectionTableResource. It is internal, so outside this assembly it is used only through its
 * interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for OdagLinkUsage, served by the generic selection resource.
    /// </summary>
    internal class OdagLinkUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.OdagLinkUsage>, IOdagLinkUsage_SelectionTableResource
    {
        /// <summary>
        /// Passes the five collaborators to the base unchanged. Selection resolves through the
        /// Repository.Domain.Model using, while the entity type needs global:: to avoid binding to
        /// Repository.Core.Repository.
        /// </summary>
        public OdagLinkUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.OdagLinkUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.OdagLinkUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
