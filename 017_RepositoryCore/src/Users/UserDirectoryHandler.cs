/*
 * Runs caller code against an optional user directory handler. When no handler was supplied, both
 * InvokeUdh overloads return the given directory unchanged without invoking the callback. The
 * Action overload wraps its callback so that it returns the original item.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Users
{
    public class UserDirectoryHandler
    {
        private readonly IUserDirectoryHandler _udHandler;

        public UserDirectoryHandler(IUserDirectoryHandler udHandler)
        {
            _udHandler = udHandler;
        }

        public UserDirectory InvokeUdh(UserDirectory item, Action<IUserDirectoryHandler> useUdHandler)
        {
            return InvokeUdh(item, udh =>
            {
                useUdHandler(udh);
                return item;
            });
        }

        public UserDirectory InvokeUdh(UserDirectory item, Func<IUserDirectoryHandler, UserDirectory> useUdHandler)
        {
            if (_udHandler == null) return item;
            return useUdHandler(_udHandler);
        }
    }
}
