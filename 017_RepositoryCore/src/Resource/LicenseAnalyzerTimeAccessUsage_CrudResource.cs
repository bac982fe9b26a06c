/*
 * Binds the generic CrudResource to LicenseAnalyzerTimeAccessUsage; with no members beyond the
 * constructor, all CRUD handling comes from the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseAnalyzerTimeAccessUsage, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessUsage_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage>, ILicenseAnalyzerTimeAccessUsage_CrudResource
    {
        /// <summary>
        /// Forwards repository, expression builder and sorter to the base unchanged and in order.
        /// </summary>
        public LicenseAnalyzerTimeAccessUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
