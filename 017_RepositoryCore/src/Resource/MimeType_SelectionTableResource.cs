/*
 * Binds SelectionTableResource to MimeType so selection and table requests for that entity run
 * through the shared base. The class itself holds only a constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for MimeType, served by the generic selection resource.
    /// </summary>
    internal class MimeType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.MimeType>, IMimeType_SelectionTableResource
    {
        /// <summary>
        /// A pure pass-through. The selection repository is typed to Selection rather than
        /// MimeType, so it cannot change places with the entity repository in this call.
        /// </summary>
        public MimeType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.MimeType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.MimeType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
