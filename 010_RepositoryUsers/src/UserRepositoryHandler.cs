/*
 * Holds the user and user directory repositories together: both are fixed at construction, and
 * each getter returns the same stored instance every call.
 */
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Users
{
    public class UserRepositoryHandler : IUserRepositoryHandler
    {
        private readonly IModelRepository<User> _userRepository;
        private readonly IModelRepository<UserDirectory> _userDirectoryRepository;

        /// <summary>
        /// Nothing here checks for null, so a null repository is stored and later handed out as is.
        /// </summary>
        public UserRepositoryHandler(IModelRepository<User> userRepository,
            IModelRepository<UserDirectory> userDirectoryRepository)
        {
            _userRepository = userRepository;
            _userDirectoryRepository = userDirectoryRepository;
        }

        public IModelRepository<User> GetUserRepository()
        {
            return _userRepository;
        }

        public IModelRepository<UserDirectory> GetUserDirectoryRepository()
        {
            return _userDirectoryRepository;
        }
    }
}
