/*
 * Binds SelectionTableResource to LicenseAnalyzerTimeAccessUsage and adds no members, so selection
 * and table behaviour for this type is whatever the base class does.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseAnalyzerTimeAccessUsage, served by the generic selection resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage>, ILicenseAnalyzerTimeAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Takes two repositories typed to LicenseAnalyzerTimeAccessUsage, one for Selection
        /// records, and the builder and sorter, forwarding all five to the base.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
