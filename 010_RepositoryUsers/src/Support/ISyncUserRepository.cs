/*
 * Contract for loading existing users as nested dictionaries limited to given directory names, and
 * for storing newly fetched connector entities per directory, filtered by user names.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;

namespace Repository.Users.Support
{
  public interface ISyncUserRepository
  {
    IDictionary<string, IDictionary<string, User>> GetOldQrsUsers(ICollection<string> onlyGetUdNames);

    void StoreUsers(IDictionary<Tuple<string, Guid>, IEnumerable<UdcEntity>> newUsersPerUd, string[] usersToFilterOn);
  }
}
