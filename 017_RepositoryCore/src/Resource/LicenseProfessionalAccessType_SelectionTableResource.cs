/*
 * Serves selection and table routes for LicenseProfessionalAccessType through
 * SelectionTableResource. The type parameter is the only thing this class decides; the inherited
 * base does all the work.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseProfessionalAccessType, served by the generic selection resource.
    /// </summary>
    internal class LicenseProfessionalAccessType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseProfessionalAccessType>, ILicenseProfessionalAccessType_SelectionTableResource
    {
        /// <summary>
        /// The two IModelRepository parameters differ only in their type argument. Passing them in
        /// the wrong order is a compile error, since the second must be
        /// IModelRepository&lt;Selection&gt;.
        /// </summary>
        public LicenseProfessionalAccessType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseProfessionalAccessType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseProfessionalAccessType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
