/*
 * Adds to scheduler-service validation a rule against more than one non-worker scheduler. A
 * service that is not a worker is compared with every other stored scheduler service. If any of
 * them is of type Scheduler or Master, the save is refused with one rule carrying a literal
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SchedulerServiceValidatorExtended : SchedulerServiceValidator
    {
        /// <summary>
        /// Queried for all other scheduler services each time a non-worker is validated.
        /// </summary>
        private readonly IModelRepository<SchedulerService> _schedulerServiceRepository;

        public SchedulerServiceValidatorExtended(IEntityValidator<CustomPropertyValue> validatorCustomProperties, IEntityValidator<SchedulerServiceSettings> validatorSettings, ICustomPropertiesValidator customPropertiesValidator, IModelRepository<ServerNodeConfiguration> repositoryServerNodeConfiguration, IModelRepository<SchedulerService> schedulerServiceRepository)
            : base(validatorCustomProperties, validatorSettings, customPropertiesValidator, repositoryServerNodeConfiguration)
        {
            _schedulerServiceRepository = schedulerServiceRepository;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchedulerService entity, ValidatorPersistenceOperation operation)
        {
            var brokenRules = base.ValidatePersistence(entity, operation);


            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Missing settings are treated like a worker, so nothing more is checked.
            if (entity.Settings == null || entity.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.Worker)
            {
                yield break; // Worker nodes are not checked against other schedulers
            }

            // The entity's own ID is excluded, so an update of the current master does not count
            // against itself. Example: saving a Master while another node is stored as Scheduler
            // yields one rule; saving it as Worker yields none.
            var otherSchedulers = _schedulerServiceRepository.GetAll(scheduler => scheduler.ID != entity.ID).Where(scheduler =>
                scheduler.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.Scheduler ||
                scheduler.Settings.SchedulerServiceType == SchedulerServiceTypeEnum.Master);
            if (otherSchedulers.Any())
            {
                yield return new BrokenRule(entity, () => "Multiple Scheduler Master nodes not allowed");
            }
        }
    }
}
