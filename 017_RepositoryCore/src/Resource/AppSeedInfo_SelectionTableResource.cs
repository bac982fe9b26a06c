/*
 * Binds the generic selection-and-table resource to AppSeedInfo and exposes it as
 * IAppSeedInfo_SelectionTableResource. The class declares no logic, so the base class decides how
 * selections and tables are built.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for AppSeedInfo, served by the generic selection resource.
    /// </summary>
    internal class AppSeedInfo_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.AppSeedInfo>, IAppSeedInfo_SelectionTableResource
    {
        /// <summary>
        /// Hands each dependency to the base in declaration order. The selection repository works
        /// on Selection objects, while the other two repositories are typed on AppSeedInfo.
        /// </summary>
        public AppSeedInfo_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.AppSeedInfo> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.AppSeedInfo> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
