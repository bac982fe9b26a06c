/*
 * Serves selection and table routes for LicenseUserAccessUsage through SelectionTableResource. The
 * class only fixes the type parameter, and the base does the querying and sorting with the
 * collaborators it receives.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseUserAccessUsage, served by the generic selection resource.
    /// </summary>
    internal class LicenseUserAccessUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseUserAccessUsage>, ILicenseUserAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Forwards five arguments positionally. Two are repositories typed to
        /// LicenseUserAccessUsage, one is typed to Selection, and mixing them up in the call fails
        /// to compile.
        /// </summary>
        public LicenseUserAccessUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseUserAccessUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
