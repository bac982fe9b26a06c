/*
 * A disposable scope that registers generic actions of several arities, each registration
 * returning its own IDisposable.
 */
using System;

namespace Repository.Core.Security
{
    public interface IDisposableWorkScope : IDisposable
    {
        IDisposable Work<T>(Action<T> action);
        IDisposable Work<T, T1>(Action<T, T1> action);
        IDisposable Work<T, T1, T2>(Action<T, T1, T2> action);
        IDisposable Work<T, T1, T2, T3, T4>(Action<T, T1, T2, T3, T4> action);
    }
}
