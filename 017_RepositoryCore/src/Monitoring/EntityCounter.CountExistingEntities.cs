using System;
using System.Linq.Expressions;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Monitoring
{
    internal partial class EntityCounter
    {
        /// <summary>
        /// Sets each root model type's counter to the number of stored entities, one work scope per
        /// type, then marks the counter ready.
        /// </summary>
        private void CountExistingEntities()
        {
            _logger.Info("Counting existing entities..");
            _performanceCounterPool.CreatePerformanceCounters();
            _parallelWrapper.ForEach(ModelRegistry.RootModelClasses, modelType =>
                _workScope.Work<IRepositoryFactoryFacade>(repositoryFactory =>
                {
                    var repository = repositoryFactory.GetModelRepository(modelType);
                    var getCount = typeof(IModelRepository<>).MakeGenericType(modelType).GetMethod("GetCount", new[] { typeof(Expression) });
                    _performanceCounterPool.SetCount(modelType, Convert.ToInt64(getCount.Invoke(repository, new object[] { null })));
                }));
            _counterReadyEvent.Set();
        }
    }
}
