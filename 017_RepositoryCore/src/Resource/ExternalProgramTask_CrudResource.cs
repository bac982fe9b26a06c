/*
 * Binds the generic CrudResource to ExternalProgramTask under the
 * IExternalProgramTask_CrudResource contract, contributing only a constructor.
 */
using Repository.Core.Expressions;
using Repository.Core.Resource.Common;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource
{
    /// <summary>
    /// CRUD routes for ExternalProgramTask, served by the generic CRUD resource.
    /// </summary>
    internal class ExternalProgramTask_CrudResource : CrudResource<global::Repository.Domain.Model.ExternalProgramTask>, IExternalProgramTask_CrudResource
    {
        /// <summary>
        /// Forwards its three dependencies to the base in the same order; the class holds no fields
        /// of its own.
        /// </summary>
        public ExternalProgramTask_CrudResource(IModelRepository<global::Repository.Domain.Model.ExternalProgramTask> repository, IExpressionBuilder expressionBuilder, ISorter sorter)
            : base(repository, expressionBuilder, sorter)
        {
        }
    }
}
