/*
 * Runs caller code through IWorkScope with the security context changed for the length of the
 * call. Each method hands Work a lambda whose typed parameters are supplied by the work scope: an
 * IPrivileges, sometimes an ISystemInformation, and the caller's values. The lambda opens
 * DisableSecurity or ElevatePrivileges, then calls the caller's delegate with the remaining
 * values. The using block pops the pushed user when the delegate ends, even if it throws.
 * Overloads differ only in arity, in returning a result or not, and in how the mode is chosen.
 */
using System;
using Garvovex.Sense.Common.Ioc;

namespace Repository.Core.Security
{
    internal class SecurityWorkScope : ISecurityWorkScope
    {
        private readonly IWorkScope _workScope;

        public SecurityWorkScope(IWorkScope workScope)
        {
            _workScope = workScope;
        }

        /// <summary>
        /// Security stays disabled only while func runs; if TResult is a lazily evaluated sequence,
        /// enumerating it later happens after the disabled user has been popped.
        /// </summary>
        public TResult WorkDisabled<T, TResult>(Func<T, TResult> func)
        {
            return _workScope.Work((IPrivileges privileges, T t) =>
            {
                using (privileges.DisableSecurity())
                {
                    return func(t);
                }
            });
        }

        /// <summary>
        /// Two-argument form; the privileges come from the work scope, not from this class.
        /// </summary>
        public TResult WorkDisabled<T, T2, TResult>(Func<T, T2, TResult> func)
        {
            return _workScope.Work((IPrivileges privileges, T t, T2 t2) =>
            {
                using (privileges.DisableSecurity())
                {
                    return func(t, t2);
                }
            });
        }

        /// <summary>
        /// Action form: the same disable, run, restore order, with nothing returned.
        /// </summary>
        public void WorkDisabled<T>(Action<T> action)
        {
            _workScope.Work((IPrivileges privileges, T t) =>
            {
                using (privileges.DisableSecurity())
                {
                    action(t);
                }
            });
        }

        /// <summary>
        /// Two-argument action form of WorkDisabled.
        /// </summary>
        public void WorkDisabled<T, T2>(Action<T, T2> action)
        {
            _workScope.Work((IPrivileges privileges, T t, T2 t2) =>
            {
                using (privileges.DisableSecurity())
                {
                    action(t, t2);
                }
            });
        }

        /// <summary>
        /// Three-argument action form of WorkDisabled.
        /// </summary>
        public void WorkDisabled<T, T2, T3>(Action<T, T2, T3> action)
        {
            _workScope.Work((IPrivileges privileges, T t, T2 t2, T3 t3) =>
            {
                using (privileges.DisableSecurity())
                {
                    action(t, t2, t3);
                }
            });
        }

        /// <summary>
        /// Runs func as the service account that Privileges looks up in the user cache; the
        /// lazy-result caution of WorkDisabled applies here too.
        /// </summary>
        public TResult WorkElevated<T, TResult>(Func<T, TResult> func)
        {
            return _workScope.Work((IPrivileges privileges, T t) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    return func(t);
                }
            });
        }

        /// <summary>
        /// Two-argument form of WorkElevated.
        /// </summary>
        public TResult WorkElevated<T, T2, TResult>(Func<T, T2, TResult> func)
        {
            return _workScope.Work((IPrivileges privileges, T t, T2 t2) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    return func(t, t2);
                }
            });
        }

        /// <summary>
        /// Three-argument form of WorkElevated.
        /// </summary>
        public TResult WorkElevated<T, T2, T3, TResult>(Func<T, T2, T3, TResult> func)
        {
            return _workScope.Work((IPrivileges privileges, T t, T2 t2, T3 t3) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    return func(t, t2, t3);
                }
            });
        }

        /// <summary>
        /// Action forms of WorkElevated follow the same push, run, pop order.
        /// </summary>
        public void WorkElevated<T>(Action<T> action)
        {
            _workScope.Work((IPrivileges privileges, T t) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    action(t);
                }
            });
        }

        /// <summary>
        /// Two-argument action form of WorkElevated.
        /// </summary>
        public void WorkElevated<T, T2>(Action<T, T2> action)
        {
            _workScope.Work((IPrivileges privileges, T t, T2 t2) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    action(t, t2);
                }
            });
        }

        /// <summary>
        /// Three-argument action form of WorkElevated.
        /// </summary>
        public void WorkElevated<T, T2, T3>(Action<T, T2, T3> action)
        {
            _workScope.Work((IPrivileges privileges, T t, T2 t2, T3 t3) =>
            {
                using (privileges.ElevatePrivileges())
                {
                    action(t, t2, t3);
                }
            });
        }

	    /// <summary>
	    /// Elevates only when systemInformation reports a super user, and otherwise disables
	    /// security instead, so the action runs under one of the two modes either way.
	    /// </summary>
	    public void WorkElevatedIfAvailable<T, T2>(Action<T, T2> action)
	    {
		    _workScope.Work((ISystemInformation systemInformation, IPrivileges privileges, T t, T2 t2) =>
		    {
				using (systemInformation.HasSuperUser ? privileges.ElevatePrivileges() : privileges.DisableSecurity())
				{
					action(t, t2);
				}
		    });
	    }

	    /// <summary>
	    /// Three-argument form; the super user check is made inside the work scope on each call.
	    /// </summary>
	    public void WorkElevatedIfAvailable<T, T2, T3>(Action<T, T2, T3> action)
	    {
		    _workScope.Work((ISystemInformation systemInformation, IPrivileges privileges, T t, T2 t2, T3 t3) =>
		    {
			    using (systemInformation.HasSuperUser ? privileges.ElevatePrivileges() : privileges.DisableSecurity())
			    {
				    action(t, t2, t3);
			    }
		    });
		}

	    /// <summary>
	    /// One-argument form of the super user check.
	    /// </summary>
	    public void WorkElevatedIfAvailable<T>(Action<T> action)
	    {
		    _workScope.Work((ISystemInformation systemInformation, IPrivileges privileges, T t) =>
		    {
			    using (systemInformation.HasSuperUser ? privileges.ElevatePrivileges() : privileges.DisableSecurity())
			    {
				    action(t);
			    }
		    });
	    }

	    /// <summary>
	    /// The caller chooses the mode through elevationAvailable, so no ISystemInformation is
	    /// requested from the work scope.
	    /// </summary>
	    public void WorkElevatedIfAvailable<T>(bool elevationAvailable, Action<T> action)
	    {
		    _workScope.Work((IPrivileges privileges, T t) =>
		    {
			    using (elevationAvailable ? privileges.ElevatePrivileges() : privileges.DisableSecurity())
			    {
				    action(t);
			    }
		    });
	    }

	    /// <summary>
	    /// Two-argument form of the caller-chosen mode.
	    /// </summary>
	    public void WorkElevatedIfAvailable<T, T2>(bool elevationAvailable, Action<T, T2> action)
	    {
		    _workScope.Work((IPrivileges privileges, T t, T2 t2) =>
		    {
			    using (elevationAvailable ? privileges.ElevatePrivileges() : privileges.DisableSecurity())
			    {
				    action(t, t2);
			    }
		    });
	    }
	}
}
