/*
 * Declares one GET that returns an engine service from the bare /engineservice path, keyed only by
 * listentries. GetAllAsCondensed uses the same path and verb with different query keys.
 */
namespace Repository.Core.Resource {
    using System.Security.Principal;
    using Garvovex.Sense.Common.Communication.REST.Server;
    using global::Repository.Domain.Model;
    
    
    public interface IEngineService_DefaultResource {
        /// <summary>
        /// listEntries defaults to true, unlike the appendPrivileges flags, which default to false.
        /// </summary>
        [RESTMethodAttribute(Method=Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod.Get, URITemplate="/engineservice?listentries={listEntries}", Public=true, ID="301e10f8-243f" +
            "-c1cc-fa03-59b7f2e20e65")]
        global::Repository.Domain.Model.EngineService GetDefault(bool listEntries = true);
    }
}
