/*
 * Connects the generic CRUD base to the PrintingService model through
 * IPrintingService_CrudResource; no member is added or overridden here.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for PrintingService, served by the generic CRUD resource.
    /// </summary>
    internal class PrintingService_CrudResource : CrudResource<global::Repository.Domain.Model.PrintingService>, IPrintingService_CrudResource
    {
        /// <summary>
        /// Passes the typed repository, the expression builder and the sorter straight through to
        /// the base, keeping no field of its own.
        /// </summary>
        public PrintingService_CrudResource(IModelRepository<global::Repository.Domain.Model.PrintingService> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
