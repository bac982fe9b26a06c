/*
 * Binds the generic CrudResource to LicenseAnalyzerAccessType under its own interface; the class
 * contributes only a constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for LicenseAnalyzerAccessType, served by the generic CRUD resource.
    /// </summary>
    internal class LicenseAnalyzerAccessType_CrudResource : CrudResource<global::Repository.Domain.Model.LicenseAnalyzerAccessType>, ILicenseAnalyzerAccessType_CrudResource
    {
        /// <summary>
        /// global:: stops Repository from binding to the nested Repository.Core.Repository
        /// namespace when naming the model type.
        /// </summary>
        public LicenseAnalyzerAccessType_CrudResource(IModelRepository<global::Repository.Domain.Model.LicenseAnalyzerAccessType> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
