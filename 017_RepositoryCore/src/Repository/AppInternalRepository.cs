/*
 * Keeps each AppInternal entity paired with a FileReference record that holds its content hash and
 * size. Adding builds and stores one reference per item and links it through File. Updating
 * rewrites the linked reference only when the content hash changed. Deleting removes the entities
 * and then their references. Writes to references run with elevated privileges, while the entity
 * writes themselves go through the base repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;

using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Repository
{
    public class AppInternalRepository : ModelRepository<AppInternal>, IAppInternalRepository
    {
        /// <summary>
        /// Store for the linked FileReference records; each write to it in this class runs inside
        /// ElevatePrivileges.
        /// </summary>
        private readonly IModelRepository<FileReference> _fileReferenceRepository;

        public AppInternalRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<AppInternal> collector, IQSLogManager logManager, IModelRepository<FileReference> fileReferenceRepository, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeInfo, IEntityValidator<AppInternal> validator) : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeInfo, validator)
        {
            _fileReferenceRepository = fileReferenceRepository;
        }

        protected override bool PreAddMany(ref List<AppInternal> appInternals)
        {
            try
            {
                // One reference is built per item, and all of them are saved by a single AddMany
                // after the loop.
                List<FileReference> fileReferences = new List<FileReference>();
                using (Privileges.ElevatePrivileges())
                {
                    foreach (var item in appInternals)
                    {
                        var fileReference = new FileReference() { Location = "APPINTERNAL", Hash = item.ContentHash, FileType = FileTypeEnum.AppInternalResource, Size = item.Size };
                        fileReference.Identify();
                        fileReferences.Add(fileReference);
                        // Linking through File before the base add means each added item points at
                        // the reference built for it.
                        item.File = fileReference;
                    }
                    _fileReferenceRepository.AddMany(fileReferences, false, 4294967295L);
                }

                // Returns true without calling the base hook; the references are already stored by
                // this point.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override IEnumerable<AppInternal> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<AppInternal>> itemPairs)
        {
            List<AppInternal> ret = new List<AppInternal>();
            TransactionUtility.RunInTransaction(
                new Action(() =>
                {
                    using (Privileges.ElevatePrivileges())
                    {


                        List<FileReference> fileReferences = new List<FileReference>();
                        foreach (var item in itemPairs)
                        {
                            AppInternal targetItem = item.Item;
                            // Only a changed hash triggers a reference update. Persisted hash X
                            // and new hash Y rewrites the reference's Hash and Size, while an
                            // equal hash leaves the reference untouched even if Size differs.
                            if (item.PersistedItem.ContentHash != targetItem.ContentHash)
                            {
                                // The reference reached through the incoming item is changed in
                                // place, so the item passed to the base update carries the new
                                // hash and size too.
                                FileReference fileReferenceToUpdate = targetItem.File;
                                fileReferenceToUpdate.Hash = targetItem.ContentHash;
                                fileReferenceToUpdate.Size = targetItem.Size;
                                fileReferences.Add(fileReferenceToUpdate);
                            }

                        }

                        _fileReferenceRepository.UpdateMany(fileReferences, false, 4294967295L);

                    }
                    // Runs after the elevated block has closed, so the entity write itself is made
                    // with the caller's own privileges.
                    ret = base.ExecuteUpdateMany(itemPairs).ToList();
                }));
            return ret;
        }

        protected override void ExecuteDeleteMany(IEnumerable<AppInternal> items)
        {
            TransactionUtility.RunInTransaction(
                new Action(() =>
                {
                    // Entities are deleted before their references; items whose File is null
                    // contribute no reference.
                    base.ExecuteDeleteMany(items);
                    var references = items.Where(item => item.File != null).Select(item => item.File).ToList();
                    using (Privileges.ElevatePrivileges())
                        _fileReferenceRepository.DeleteMany(references);

                }));
        }
    }
}
