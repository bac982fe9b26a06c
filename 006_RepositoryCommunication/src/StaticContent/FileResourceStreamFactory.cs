/*
 * Supplies the stream a file reference is served from by opening the resolved file for reading;
 * the reference and request arguments are not used.
 */
using System.IO;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.IO;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;
using Stream = System.IO.Stream;

namespace Repository.Communication.StaticContent
{
    class FileResourceStreamFactory : IResourceStreamFactory
    {
        public Stream GetResourceStream(IStaticContentReferenceBase reference, IHttpListenerRequestWrapper httpRequest, IFileInformation resource)
        {
            return resource.OpenRead();
        }
    }
}
