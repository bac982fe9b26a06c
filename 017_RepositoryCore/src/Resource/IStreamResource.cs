using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Stream here is the repository's own domain type, not System.IO.Stream, which is not
    /// imported. This is the only route shown with Public = false. "/monitoringapps" takes no
    /// parameters and returns a single Stream.
    /// </summary>
    public interface IStreamResource
    {
        /// <summary>
        /// Gets the monitoring apps stream.
        /// </summary>
        /// <returns>
        /// The Stream.
        /// </returns>
        [RESTMethod(URITemplate = "/monitoringapps", Method = HTTPMethod.GET, Public = false, ID = "141e44c6-edf9-482d-82be-76abdfb99a15")]
        Stream MonitoringApps();
    }
}
