/*
 * User repository adding batch execution of actions, add-and-sync of users from a stack of
 * directory-connector entity and user pairs, a concurrent queue of external users, an ongoing-sync
 * flag and a per-user delete check.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Garvovex.Sense.UserDirectoryConnector;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Domain.Repository
{
	public interface IUserRepository : IModelRepository<User>
	{
		void RunInBatch(params System.Action[] userBatchActions);
		void AddAndSyncMany(Stack<KeyValuePair<UdcEntity, User>> userStack, System.Action<UdcEntity, User, string> updateAction);
		ConcurrentQueue<User> GetExternalUsers();
		bool IsCurrentlySynchronizingUsers();
		bool CanDelete(User user);
	}
}
