/*
 * Binds SelectionTableResource to LicenseAnalyzerAccessGroup and adds nothing, so selection and
 * table behaviour for the type is defined wholly by the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseAnalyzerAccessGroup, served by the generic selection resource.
    /// </summary>
    internal class LicenseAnalyzerAccessGroup_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup>, ILicenseAnalyzerAccessGroup_SelectionTableResource
    {
        /// <summary>
        /// The entity and table repositories are typed to LicenseAnalyzerAccessGroup and the third
        /// holds Selection records; all five arguments go to the base unchanged.
        /// </summary>
        public LicenseAnalyzerAccessGroup_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessGroup> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
