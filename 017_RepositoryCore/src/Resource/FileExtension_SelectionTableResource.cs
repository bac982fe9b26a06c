/*
 * Binds SelectionTableResource to FileExtension and exposes it as
 * IFileExtension_SelectionTableResource, with all logic inherited.
 */
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Selection and table routes for FileExtension, served by the generic selection resource.
    /// </summary>
    internal class FileExtension_SelectionTableResource : SelectionTableResource<global::Repository.Domain.Model.FileExtension>, IFileExtension_SelectionTableResource
    {
        /// <summary>
        /// Takes repositories for FileExtension, for Selection and for FileExtension tables, plus
        /// the expression builder and sorter, and forwards all five to the base.
        /// </summary>
        public FileExtension_SelectionTableResource(IModelRepository<global::Repository.Domain.Model.FileExtension> repository, IModelRepository<Selection> selectionRepository, ITableRepository<global::Repository.Domain.Model.FileExtension> tableRepository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, selectionRepository, tableRepository, expressionBuilder, sorter)
        {
        }
    }
}
