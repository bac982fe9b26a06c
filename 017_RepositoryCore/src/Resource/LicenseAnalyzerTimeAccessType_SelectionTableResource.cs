/*
 * Binds SelectionTableResource to LicenseAnalyzerTimeAccessType; its only member is the
 * constructor, so the interface is met by what the base class provides.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseAnalyzerTimeAccessType, served by the generic selection resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType>, ILicenseAnalyzerTimeAccessType_SelectionTableResource
    {
        /// <summary>
        /// global:: qualifies each model name from the root namespace; the entity, Selection and
        /// table repositories, builder and sorter all pass to the base in declared order.
        /// </summary>
        public LicenseAnalyzerTimeAccessType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
