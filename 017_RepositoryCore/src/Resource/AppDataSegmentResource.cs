/*
 * Exposes add, update and delete of app data segments, handing each call to the model repository.
 * Add runs identify and insert together in one transaction and returns the item the repository
 * gave back. Update first checks the path id against the item, then identifies and updates without
 * a surrounding transaction. Delete passes the id straight to the repository.
 */
using System;
using Repository.Core.Repository.Common;
using Repository.Core.Resource.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Logging;

namespace Repository.Core.Resource
{
    public class AppDataSegmentResource : IAppDataSegmentResource
    {
        private readonly IModelRepository<AppDataSegment> _appDataSegmentRepository;
        private readonly ITransactionUtility _transactionUtility;

        public AppDataSegmentResource(IModelRepository<AppDataSegment> appDataSegmentRepository,
            ITransactionUtility transactionUtility)
        {
            _appDataSegmentRepository = appDataSegmentRepository;
            _transactionUtility = transactionUtility;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppDataSegment Add(AppDataSegment item, bool appendPrivileges = false)
        {
            // Identify and Add share one transaction, so giving the item its identity and storing
            // it commit or roll back together. Because item is reassigned inside the lambda, the
            // method returns the object from the repository's Add, not the argument.
            _transactionUtility.RunInTransaction(() =>
            {
                _appDataSegmentRepository.Identify(item);
                item = _appDataSegmentRepository.Add(item, appendPrivileges);
            });
            return item;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public AppDataSegment Update(AppDataSegment item, Guid id, bool appendPrivileges = false)
        {
            ResourceInputValidation.ValidateUpdate(id, item);
            _appDataSegmentRepository.Identify(item);

            return _appDataSegmentRepository.Update(item, appendPrivileges);
        }

        [RESTMethodLogging(Service = GarvovexService.Repository, ManualLogging = true)]
        public void Delete(Guid id)
        {
            _appDataSegmentRepository.Delete(id);
        }
    }
}
