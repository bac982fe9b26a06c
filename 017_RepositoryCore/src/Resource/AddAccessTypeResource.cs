/*
 * Creates one access-type record per user in a stored selection, for the user, analyzer or
 * professional kind. Each public method supplies a factory to the shared AddFromSelection, which
 * loads the selection's users, builds the records, runs Identify on each and sends them to the
 * matching repository in one AddMany call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

namespace Repository.Core.Resource
{
    /// <summary>
    /// Grants an access type to every user of a stored selection. Each user gets a scalar copy of
    /// the posted item; the access type repositories check the license and duplicates on add.
    /// </summary>
    internal class AddAccessTypeResource : IAddAccessTypeResource
    {
        private readonly IModelRepository<User> _userRepository;
        private readonly IModelRepository<LicenseUserAccessType> _userAccessTypeRepository;
        private readonly IModelRepository<LicenseAnalyzerAccessType> _analyzerAccessTypeRepository;
        private readonly IModelRepository<LicenseProfessionalAccessType> _professionalAccessTypeRepository;

        public AddAccessTypeResource(IModelRepository<User> userRepository,
            IModelRepository<LicenseUserAccessType> userAccessTypeRepository,
            IModelRepository<LicenseAnalyzerAccessType> analyzerAccessTypeRepository,
            IModelRepository<LicenseProfessionalAccessType> professionalAccessTypeRepository)
        {
            _userRepository = userRepository;
            _userAccessTypeRepository = userAccessTypeRepository;
            _analyzerAccessTypeRepository = analyzerAccessTypeRepository;
            _professionalAccessTypeRepository = professionalAccessTypeRepository;
        }

        public List<LicenseUserAccessType> AddUserAccessFromSelection(LicenseUserAccessType item, Guid id)
        {
            // A fresh scalar copy per user keeps users from sharing one instance, and the posted
            // item itself never has its User set.
            return AddFromSelection(_userAccessTypeRepository, id, user => { var accessType = item.GetScalarCopy(); accessType.User = user; return accessType; });
        }

        public List<LicenseAnalyzerAccessType> AddAnalyzerAccessFromSelection(LicenseAnalyzerAccessType item, Guid id)
        {
            return AddFromSelection(_analyzerAccessTypeRepository, id, user => { var accessType = item.GetScalarCopy(); accessType.User = user; return accessType; });
        }

        public List<LicenseProfessionalAccessType> AddProfessionalAccessFromSelection(LicenseProfessionalAccessType item, Guid id)
        {
            return AddFromSelection(_professionalAccessTypeRepository, id, user => { var accessType = item.GetScalarCopy(); accessType.User = user; return accessType; });
        }

        private List<T> AddFromSelection<T>(IModelRepository<T> repository, Guid id, Func<User, T> forUser)
            where T : class, IValidatable<T>, IRepositoryObject
        {
            // ToList materialises the records once; if the deferred Select were left in place,
            // Identify and AddMany would each enumerate it and get different copies, so the
            // identified items would not be the ones added.
            var items = _userRepository.GetAllBySelection(id).Select(forUser).ToList();
            items.ForEach(repository.Identify);
            // An empty selection yields an empty list, which still goes to AddMany; the returned
            // list is whatever AddMany yields.
            return repository.AddMany(items).ToList();
        }
    }
}
