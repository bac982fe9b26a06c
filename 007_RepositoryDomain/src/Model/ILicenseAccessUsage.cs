/*
 * Contract for one license access usage record: when use began, the latest activity time, and the
 * host name and server node configuration id it relates to.
 */
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using System;

namespace Repository.Domain.Model
{   
    [BaseInterface]
    public interface ILicenseAccessUsage : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
    {
        DateTime UseStartTime { get; set; }
        DateTime LatestActivity { get; set; }
        string HostName { get; set; }        
        string ServerNodeConfigurationId { get; set; }
    }
}
