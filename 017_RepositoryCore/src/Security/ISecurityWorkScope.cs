/*
 * Declares ways to run a delegate with security work disabled or elevated, in overloads taking one
 * to three typed inputs, with or without a result. The caller never passes those inputs, so an
 * implementation has to supply values of the named types.
 */
using System;
using Garvovex.Sense.Common.Ioc;

namespace Repository.Core.Security
{
    public interface ISecurityWorkScope
    {
        TResult WorkDisabled<T, TResult>(Func<T, TResult> func);
        TResult WorkDisabled<T, T2, TResult>(Func<T, T2, TResult> func);
        void WorkDisabled<T>(Action<T> action);
        void WorkDisabled<T, T2>(Action<T, T2> action);
        void WorkDisabled<T, T2, T3>(Action<T, T2, T3> action);
        TResult WorkElevated<T, TResult>(Func<T, TResult> func);
        TResult WorkElevated<T, T2, TResult>(Func<T, T2, TResult> func);
        TResult WorkElevated<T, T2, T3, TResult>(Func<T, T2, T3, TResult> func);
        void WorkElevated<T>(Action<T> action);
        void WorkElevated<T, T2>(Action<T, T2> action);
        void WorkElevated<T, T2, T3>(Action<T, T2, T3> action);
        void WorkElevatedIfAvailable<T, T2>(Action<T, T2> action);
        void WorkElevatedIfAvailable<T, T2, T3>(Action<T, T2, T3> action);
        void WorkElevatedIfAvailable<T>(Action<T> action);
        /// <summary>
        /// Unlike the three overloads above, these two receive elevation availability from the
        /// caller as a bool.
        /// </summary>
        void WorkElevatedIfAvailable<T>(bool elevationAvailable, Action<T> action);
        void WorkElevatedIfAvailable<T, T2>(bool elevationAvailable, Action<T, T2> action);
    }
}
