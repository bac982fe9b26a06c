/*
 * Trims one engine service's core masks when the masks set across all engine-enabled server nodes
 * add up to more cores than a given number. Limit first counts set bits across the eight persisted
 * masks of every engine service on those nodes and stops if the sum fits. Otherwise it asks the
 * ICoreBitmaskFilter for a core allowance for this service, and lets the filter trim the service's
 * eight masks to it. The trimmed masks are written back into the service's settings.
 */
using System;
using System.Linq;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Licensing
{
    /// <summary>
    /// Based on all server nodes' engine service MaxCoreMask settings
    /// fix engine service that contains more cores than allowed.
    /// </summary>
    public class MaxCoreMaskLimiter : IMaxCoreMaskLimiter
    {
        /// <summary>
        /// Resolved once by reflection so the logger is tagged with this class.
        /// </summary>
        private static readonly Type _declaringType = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType;

        private readonly IModelRepository<ServerNodeConfiguration> _nodeRepository;
        private readonly ICoreBitmaskFilter _coreBitmaskValidator;
        private readonly Garvovex.Sense.Logging.IQSLog _log;

        public MaxCoreMaskLimiter(IModelRepository<ServerNodeConfiguration> nodeRepository,
            ICoreBitmaskFilter coreBitmaskValidator, Garvovex.Sense.Logging.IQSLogManager logManager)
        {
            _nodeRepository = nodeRepository;
            _coreBitmaskValidator = coreBitmaskValidator;
            _log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.Repository, _declaringType);
        }

        /// <summary>
        /// Returns true only when the service's settings were changed. The caller receives the
        /// change through the same EngineService object.
        /// </summary>
        public bool Limit(EngineService engineService, int numberOfCores)
        {
            // Load server node configurations and all engines for validation
            var nodes = _nodeRepository.GetAll(node => node.EngineEnabled)
                .Where(node => node.EngineServices != null)
                .ToList();

            // Each engine service contributes the set-bit count of its low and high masks for the
            // default group and groups 1 to 3, and the totals are summed over all nodes.
            var totalNumberOfCores = nodes
                .SelectMany(node => node.EngineServices
                    .Select(engines => new[]
                    {
                        engines.Settings.MaxCoreMaskPersisted,
                        engines.Settings.MaxCoreMaskHiPersisted,
                        engines.Settings.MaxCoreMaskGrp1Persisted,
                        engines.Settings.MaxCoreMaskGrp1HiPersisted,
                        engines.Settings.MaxCoreMaskGrp2Persisted,
                        engines.Settings.MaxCoreMaskGrp2HiPersisted,
                        engines.Settings.MaxCoreMaskGrp3Persisted,
                        engines.Settings.MaxCoreMaskGrp3HiPersisted,
                    }.Sum(mask => _coreBitmaskValidator.CountBits(mask))))
                .Sum();

            // When the total is within the allowance, nothing is changed. The per-service
            // allowance below is requested only when the total goes over.
            if (totalNumberOfCores <= numberOfCores)
            {
                return false;
            }

            // Check how many active engine cores available now.
            var currentMax = _coreBitmaskValidator.GetAllowedNumberOfCoresForNode(nodes, engineService, numberOfCores);

            // Masks go in a fixed order of low/high pairs per group, and the same indexes are used
            // when the filtered result is copied back.
            int[] maskArray =
            {
                engineService.Settings.MaxCoreMaskPersisted,
                engineService.Settings.MaxCoreMaskHiPersisted,
                engineService.Settings.MaxCoreMaskGrp1Persisted,
                engineService.Settings.MaxCoreMaskGrp1HiPersisted,
                engineService.Settings.MaxCoreMaskGrp2Persisted,
                engineService.Settings.MaxCoreMaskGrp2HiPersisted,
                engineService.Settings.MaxCoreMaskGrp3Persisted,
                engineService.Settings.MaxCoreMaskGrp3HiPersisted,
            };

            int[] maskArrayOut;
            // Filter returns false when it leaves the masks as they are, and then the settings
            // stay untouched.
            if (_coreBitmaskValidator.Filter(currentMax, maskArray, out maskArrayOut))
            {
                _log.Debug(() => $"The number of cores for EngineService id = {engineService.ID} has been limited to {currentMax}");
                // The persisted masks are read, but the trimmed values are written to the
                // non-persisted MaxCoreMask properties.
                engineService.Settings.MaxCoreMask = maskArrayOut[0];
                engineService.Settings.MaxCoreMaskHi = maskArrayOut[1];
                engineService.Settings.MaxCoreMaskGrp1 = maskArrayOut[2];
                engineService.Settings.MaxCoreMaskGrp1Hi = maskArrayOut[3];
                engineService.Settings.MaxCoreMaskGrp2 = maskArrayOut[4];
                engineService.Settings.MaxCoreMaskGrp2Hi = maskArrayOut[5];
                engineService.Settings.MaxCoreMaskGrp3 = maskArrayOut[6];
                engineService.Settings.MaxCoreMaskGrp3Hi = maskArrayOut[7];
                return true;
            }
            
            return false;
        }
    }
}
