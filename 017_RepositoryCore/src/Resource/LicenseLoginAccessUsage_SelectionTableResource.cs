/*
 * Binds SelectionTableResource to LicenseLoginAccessUsage, so selection and table requests for
 * that entity run entirely through the generic base. The file's only logic is the constructor
 * forwarding its dependencies.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseLoginAccessUsage, served by the generic selection resource.
    /// </summary>
    internal class LicenseLoginAccessUsage_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseLoginAccessUsage>, ILicenseLoginAccessUsage_SelectionTableResource
    {
        /// <summary>
        /// Forwards the entity repository, the Selection repository, the table repository, the
        /// expression builder and the sorter, in that order. The Selection repository is typed to
        /// Selection, not to this entity, and the other two repositories are typed to
        /// LicenseLoginAccessUsage.
        /// </summary>
        public LicenseLoginAccessUsage_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseLoginAccessUsage> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseLoginAccessUsage> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
