/*
 * Binds the generic CrudResource to LicenseAnalyzerTimeAccessType and exposes it through
 * ILicenseAnalyzerTimeAccessType_CrudResource, with no logic added.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseAnalyzerTimeAccessType, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseAnalyzerTimeAccessType_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType>, ILicenseAnalyzerTimeAccessType_CrudResource
    {
        /// <summary>
        /// The repository parameter is typed to LicenseAnalyzerTimeAccessType, so only that model's
        /// repository can be supplied.
        /// </summary>
        public LicenseAnalyzerTimeAccessType_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerTimeAccessType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
