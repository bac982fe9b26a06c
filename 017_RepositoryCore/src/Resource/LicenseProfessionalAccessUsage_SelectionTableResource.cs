/*
 * Binds SelectionTableResource to LicenseProfessionalAccessUsage. Selection and table operations
 * run in the base class, using the entity, Selection and table repositories together with the
 * expression builder and sorter passed in here.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseProfessionalAccessUsage, served by the generic selection resource.
    /// </summary>
    internal class LicenseProfessionalAccessUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseProfessionalAccessUsage>, ILicenseProfessionalAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Forwards all five arguments positionally. The table repository and the entity repository
        /// are both typed to LicenseProfessionalAccessUsage, while the selection repository is
        /// typed to the shared Selection model.
        /// </summary>
        public LicenseProfessionalAccessUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseProfessionalAccessUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
