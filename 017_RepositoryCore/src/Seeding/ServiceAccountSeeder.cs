/*
 * Makes sure there is one service account in the INTERNAL user directory for each service that
 * GetDefaultServiceAccounts lists. On a new installation all of them are added; on a seed data
 * upgrade only the accounts whose user id and directory are absent are added. Each add goes
 * through the creation helper's AddOrUpdate, matched on the same two fields, so a matching user is
 * updated rather than duplicated. On any other run nothing is written and false is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Seeding
{
    /// <summary>
    /// Seeds the service accounts.
    /// </summary>
    public class ServiceAccountSeeder : ISeeder
    {
        private readonly ICreationHelper _creationHelper;
        private readonly IModelRepository<User> _userRepository;

        /// <summary>
        /// Initializes a new instance of the ServiceAccountSeeder class.
        /// </summary>
        public ServiceAccountSeeder(ICreationHelper creationHelper, IModelRepository<User> userRepository)
        {
            _creationHelper = creationHelper;
            _userRepository = userRepository;
        }

        /// <summary>
        /// Gets the name of the seeder.
        /// </summary>
        public string Name => "service accounts";

        /// <summary>
        /// Gets the priority of the seeder.
        /// </summary>
        public int Priority()
        {
            return SeedConstants.SEEDER_HIGH_PRIO;
        }

        /// <summary>
        /// Seeds the service accounts into the repository.
        /// </summary>
        public bool Seed(VersionInfo versionInfo)
        {
            bool isSeedModified = false;
            // The upgrade case is checked first, so if both flags are set, only missing accounts
            // are added.
            if (versionInfo.IsSeedDataUpgrade)
            {
                // Compare on user id and directory
                ServiceAccountSeedComparer comparer = new ServiceAccountSeedComparer();
                IList<User> seedAccounts = GetDefaultServiceAccounts().ToList();
                // Only internal users that count as service accounts are treated as present. An
                // ordinary internal user with the same id is not, so AddServiceAccount would then
                // match that user and update its name.
                IList<User> currentServiceAccounts = _userRepository.GetAll(user => user.UserDirectory == "INTERNAL").Where(usr => usr.IsServiceAccount()).ToList();

                // Except compares by the seed comparer, so each account is matched on directory
                // and user id alone. It also drops repeats within the seed list.
                List<User> missingServiceAccounts = seedAccounts.Except(currentServiceAccounts, comparer).ToList();
                
                // New service accounts introduced in the current version should be added
                missingServiceAccounts.ForEach(AddServiceAccount);
                isSeedModified = missingServiceAccounts.Any();
            }
            else if (versionInfo.IsNewInstallation)
            {
                GetDefaultServiceAccounts().ToList().ForEach(AddServiceAccount);
                isSeedModified = true;
            }
            return isSeedModified;
        }

        /// <summary>
        /// A lazy sequence of ten accounts; each caller turns it into a list. For example, "Api"
        /// yields user id and name "sa_api".
        /// </summary>
        private IEnumerable<User> GetDefaultServiceAccounts()
        {
            yield return GetServiceAccount("Repository");
            yield return GetServiceAccount("Proxy");
            yield return GetServiceAccount("Scheduler");
            yield return GetServiceAccount("Engine");
            yield return GetServiceAccount("Printing");
            yield return GetServiceAccount("Hub");
            yield return GetServiceAccount("Reporting");
            yield return GetServiceAccount("GarvovexView");
            yield return GetServiceAccount("Api");
            yield return GetServiceAccount("Converter");
        }

        private static User GetServiceAccount(string serviceName)
        {
            string serviceAccountName = SeedConstants.GetServiceAccountName(serviceName);
            return new User
            {
                UserDirectory = "INTERNAL",
                UserId = serviceAccountName,
                Name = serviceAccountName
            };
        }

        private void AddServiceAccount(User serviceAccount)
        {
            // The last argument finds an existing user by user id and directory. In that case the
            // delegate only updates its Name.
            _creationHelper.AddOrUpdate(serviceAccount, delegate (User u)
            {
                u.Name = serviceAccount.Name;
            }, (u) => u.UserId == serviceAccount.UserId && u.UserDirectory == serviceAccount.UserDirectory);
        }

        internal class ServiceAccountSeedComparer : IEqualityComparer<User>
        {
            public bool Equals(User x, User y)
            {
                // Plain string == is ordinal and case-sensitive, so "sa_proxy" and "SA_PROXY" are
                // different accounts.
                return x.UserDirectory == y.UserDirectory && x.UserId == y.UserId;
            }

            public int GetHashCode(User usr)
            {
                unchecked
                {
                    // Hashes the same two fields that Equals compares, each treated as 0 when
                    // null, so users that are equal always get equal hashes. The unchecked block
                    // lets the multiply by 397 wrap around instead of throwing.
                    int hash = usr.UserId?.GetHashCode() ?? 0;
                    hash = (hash * 397) ^ ((usr.UserDirectory?.GetHashCode() ?? 0) * 397);
                    return hash;
                }
            }
        }
    }
}
