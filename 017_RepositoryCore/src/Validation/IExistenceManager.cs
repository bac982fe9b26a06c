/*
 * Declares a check for whether an entity of type T exists by Guid.
 */
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;

namespace Repository.Core.Validation
{
	public interface IExistenceManager
	{
		bool Exists<T>(Guid id) where T : class, IValidatable<T>, IRepositoryObject;
	}
}
