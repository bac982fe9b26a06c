/*
 * Marks professional and analyzer access type records as assigned by a given service, using bulk
 * property updates. UpdateAllAccessTypes selects each kind of record that is neither assigned to
 * that service already nor quarantined, then hands each set to its own update method. Each update
 * method changes only AssignedByService, through the repository's UpdateMany. The two update
 * methods are public, so callers can also pass any set of records to them directly.
 */
using System.Collections.Generic;
using System.Reflection;
using EntityFramework.Extensions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Licensing.LicenseServer
{
  public class AccessTypeServiceAssigner : IAccessTypeServiceAssigner
  {
    private readonly IModelRepository<LicenseProfessionalAccessType> _professionalRepository;
    private readonly IModelRepository<LicenseAnalyzerAccessType> _analyzerRepository;

    public AccessTypeServiceAssigner(IModelRepository<LicenseProfessionalAccessType> professionalRepository, IModelRepository<LicenseAnalyzerAccessType> analyzerRepository)
    {
      _professionalRepository = professionalRepository;
      _analyzerRepository = analyzerRepository;
    }

    public void UpdateAllAccessTypes(AccessTypeAssignmentService service)
    {
      // Records already assigned to the service are skipped so they are not written again;
      // quarantined records are never touched.
      UpdateProfessionalAccessTypes(_professionalRepository.GetAll(accessType => accessType.AssignedByService != service && !accessType.Quarantined), service);
      UpdateAnalyzerAccessTypes(_analyzerRepository.GetAll(accessType => accessType.AssignedByService != service && !accessType.Quarantined), service);      
    }
    
    public void UpdateProfessionalAccessTypes(IEnumerable<LicenseProfessionalAccessType> accessTypes, AccessTypeAssignmentService service)
    {
      // The property is found by name through PropertyInfoCache, and nameof keeps that name in
      // step if the property is renamed.
      _professionalRepository.UpdateMany(accessTypes, new List<PropertyChange> {new PropertyChange(PropertyInfoCache.GetProperty<LicenseProfessionalAccessType>(nameof(LicenseProfessionalAccessType.AssignedByService), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public), service) });
    }

    public void UpdateAnalyzerAccessTypes(IEnumerable<LicenseAnalyzerAccessType> accessTypes, AccessTypeAssignmentService service)
    {
      _analyzerRepository.UpdateMany(accessTypes, new List<PropertyChange> { new PropertyChange(PropertyInfoCache.GetProperty<LicenseAnalyzerAccessType>(nameof(LicenseAnalyzerAccessType.AssignedByService), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public), service) });
    }
  }
}
