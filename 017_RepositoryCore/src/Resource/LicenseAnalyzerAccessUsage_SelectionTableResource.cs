/*
 * Binds SelectionTableResource to the concrete LicenseAnalyzerAccessUsage type and adds no
 * members, so the base class handles every selection and table request.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseAnalyzerAccessUsage, served by the generic selection resource.
    /// </summary>
    internal class LicenseAnalyzerAccessUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage>, ILicenseAnalyzerAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Needs a LicenseAnalyzerAccessUsage repository and table repository plus the Selection
        /// repository; all five arguments are forwarded unchanged and in order.
        /// </summary>
        public LicenseAnalyzerAccessUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
