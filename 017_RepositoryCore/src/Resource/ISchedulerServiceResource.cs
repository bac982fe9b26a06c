/*
 * Declares two GET routes: a Public one that returns the local SchedulerService and a non-Public
 * one that returns a bool for shared persistence.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public interface ISchedulerServiceResource
    {
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/local", Public = true, ID = "83ca3780-2e09-45b9-b028-c09fda29ea9c")]
        SchedulerService GetLocal();
        [RESTMethod(Method = HTTPMethod.GET, URITemplate = "/sharedpersistence", ID = "1d4c951c-a6a1-4c07-adad-8be98d368c14")]
        bool SharedPersistence();
    }
}
