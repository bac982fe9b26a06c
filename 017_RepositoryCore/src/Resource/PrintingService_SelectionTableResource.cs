/*
 * Makes SelectionTableResource serve PrintingService, so selection and table operations for it are
 * inherited in full. The class is internal and is reached from outside this assembly only through
 * its interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for PrintingService, served by the generic selection resource.
    /// </summary>
    internal class PrintingService_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.PrintingService>, IPrintingService_SelectionTableResource
    {
        /// <summary>
        /// Forwards its five dependencies positionally to the base. The entity and table
        /// repositories are typed to PrintingService, while the selection repository is typed to
        /// the shared Selection model.
        /// </summary>
        public PrintingService_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.PrintingService> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.PrintingService> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
