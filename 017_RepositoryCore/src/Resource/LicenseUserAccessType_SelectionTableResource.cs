/*
 * Binds the generic selection and table resource to LicenseUserAccessType. All request handling is
 * inherited, and the class is internal, so outside this assembly it is reachable only through its
 * interface.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for LicenseUserAccessType, served by the generic selection resource.
    /// </summary>
    internal class LicenseUserAccessType_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.LicenseUserAccessType>, ILicenseUserAccessType_SelectionTableResource
    {
        /// <summary>
        /// A pass-through constructor. The Selection model name comes from the
        /// Repository.Domain.Model using, and the entity type is spelled with global:: to keep a
        /// bare Repository from binding to Repository.Core.Repository.
        /// </summary>
        public LicenseUserAccessType_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.LicenseUserAccessType> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.LicenseUserAccessType> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
