/*
 * Binds the generic CrudResource to LicenseAnalyzerAccessUsage; every member of
 * ILicenseAnalyzerAccessUsage_CrudResource is satisfied by the base class.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseAnalyzerAccessUsage, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseAnalyzerAccessUsage_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage>, ILicenseAnalyzerAccessUsage_CrudResource
    {
        /// <summary>
        /// Passes the three dependencies through unchanged; the class keeps no state and does no
        /// checks of its own.
        /// </summary>
        public LicenseAnalyzerAccessUsage_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessUsage> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
