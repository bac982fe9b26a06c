/*
 * Declares one public GET route, /local, that returns a PrintingService.
 */
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;

namespace Repository.Core.Resource
{
  /// <summary>
  /// It takes no parameters, no body and no query keys.
  /// </summary>
  public interface IPrintingServiceResource
  {
    /// <summary> GET local printing service</summary>
    [RESTMethod(HTTPMethod.GET, "/local", Public = true, ID = "42774db3-356d-4b5f-b407-a613f9f85495")]
    PrintingService GetLocal();
  }
}
