/*
 * Returns the monitoring apps stream from the stream repository by the fixed seeded id in
 * SeedConstants, with no additional checks or transformation on the way.
 */
using Garvovex.Sense.Common.Logging;
using Repository.Core.Seeding;
using Repository.Domain.Repository.Common;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    internal class StreamResource : IStreamResource
    {
        private readonly IModelRepository<Stream> _streamRepository;

        public StreamResource(IModelRepository<Stream> streamRepository)
        {
            _streamRepository = streamRepository;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public Stream MonitoringApps()
        {
            return _streamRepository.Get(SeedConstants.MonitoringAppsStreamId);
        }

    }

}
