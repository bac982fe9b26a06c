using Repository.Domain.Repository;
using System;
using System.Collections.Concurrent;

namespace Repository.Core.Security
{
    /// <summary>
    /// Provides an interface for the ReadAccessControlManager class.
    /// </summary>
    public interface IReadAccessControlManager
    {
        /// <summary>
        /// Sets the Read Access Control Mode associated with a specificied type
        /// </summary>
        /// <param name="type">The specified type</param>
        /// <param name="value">The access control Mode</param>
        /// <exception cref="System.ArgumentException">Cannot handle current access control mode: " + mode</exception>
        void SetReadAccessControlMode(Type type, ReadAccessControlMode value);

        /// <summary>
        /// Gets the Read Access Control Mode associated with a specific type
        /// </summary>
        /// <param name="type">The specified type</param>
        /// <returns>The associated access control mode</returns>
        ReadAccessControlMode GetReadAccessControlMode(Type type);
    }
}
