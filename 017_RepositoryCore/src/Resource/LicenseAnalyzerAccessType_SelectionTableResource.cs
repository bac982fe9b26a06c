/*
 * Binds SelectionTableResource to LicenseAnalyzerAccessType with no members of its own, so any
 * change to its selection or table behaviour is made in the base.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseAnalyzerAccessType, served by the generic selection resource.
    /// </summary>
    internal class LicenseAnalyzerAccessType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseAnalyzerAccessType>, ILicenseAnalyzerAccessType_SelectionTableResource
    {
        /// <summary>
        /// Receives three repositories, two typed to LicenseAnalyzerAccessType and one to
        /// Selection, and forwards them with the builder and sorter.
        /// </summary>
        public LicenseAnalyzerAccessType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
