/*
 * Looks up a task id by name, fetches a repository object by id, returns user info and checks
 * access by id.
 */
using System;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Resource.Support
{
    public interface ITaskResourceSupport
    {
        Guid GetTaskIdByName(string name);

        IRepositoryObject GetResource(Guid id);

        string GetUserInfo();

        void CheckAccess(Guid id);
    }
}
