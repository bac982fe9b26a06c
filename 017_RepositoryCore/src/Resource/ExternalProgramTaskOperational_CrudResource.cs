/*
 * Binds the generic CrudResource to ExternalProgramTaskOperational; the class only supplies its
 * constructor, so create, read, update and delete behaviour come from the base.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ExternalProgramTaskOperational, served by the generic CRUD resource.
    /// </summary>
    internal class ExternalProgramTaskOperational_CrudResource : CrudResource<global::Repository.Domain.Model.ExternalProgramTaskOperational>, IExternalProgramTaskOperational_CrudResource
    {
        /// <summary>
        /// The repository parameter is typed to ExternalProgramTaskOperational, so a repository for
        /// another model cannot be passed in.
        /// </summary>
        public ExternalProgramTaskOperational_CrudResource(IModelRepository<global::Repository.Domain.Model.ExternalProgramTaskOperational> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
