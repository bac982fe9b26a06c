/*
 * Makes the generic SelectionTableResource serve LicenseProfessionalAccessGroup. Selection and
 * table requests are handled by inherited code, and the class is internal, so outside this
 * assembly it is reached only through its interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseProfessionalAccessGroup, served by the generic selection resource.
    /// </summary>
    internal class LicenseProfessionalAccessGroup_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseProfessionalAccessGroup>, ILicenseProfessionalAccessGroup_SelectionTableResource
    {
        /// <summary>
        /// A plain pass-through to the base constructor. Selection comes unqualified from the
        /// Repository.Domain.Model using, while the entity type needs global:: to avoid binding
        /// Repository to the Repository.Core.Repository namespace.
        /// </summary>
        public LicenseProfessionalAccessGroup_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessGroup> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseProfessionalAccessGroup> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
