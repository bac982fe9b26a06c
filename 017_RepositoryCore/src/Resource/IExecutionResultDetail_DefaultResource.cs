/*
 * Declares one GET for a default execution result detail, keyed by listentries. It uses the same
 * path and verb as the detail GetAllAsCondensed route, and listEntries defaults to true.
 */
namespace Repository.Core.Resource {
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IExecutionResultDetail_DefaultResource {
        [RESTMethodAttribute(Method=Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.Get, URITemplate="/executionresult/detail?listentries={listEntries}", Public=true, ID="42619950-65a9" +
            "-a205-272c-5e4798b5e69f")]
        global::Repository.Domain.Model.ExecutionResultDetail GetDefault(bool listEntries = true);
    }
}
