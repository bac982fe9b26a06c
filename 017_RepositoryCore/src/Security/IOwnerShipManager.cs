/*
 * Lists the repository objects a user owns and transfers ownership from several old owners to one
 * new owner.
 */
using System.Collections.Generic;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Security
{
    public interface IOwnerShipManager
    {
        IEnumerable<IRepositoryObject> GetOwnedObjects(User owner, bool appendPrivileges);

        void TransferOwnership(IEnumerable<User> oldOwners, User newOwner);
    }
}
