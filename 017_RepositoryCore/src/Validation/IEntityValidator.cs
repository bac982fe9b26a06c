/*
 * Declares a validator that checks an entity against a persistence operation, returning a pass
 * flag plus broken rules.
 */
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
	/// <summary>
	/// Because of the in modifier, a validator for a base type can be used where a derived type is
	/// expected.
	/// </summary>
	public interface IEntityValidator<in T>
		where T : class, IValidatable<T>, IRepositoryObject
	{
		bool ValidatePersistence(T entity, ValidatorPersistenceOperation operation,
			out IEnumerable<IBrokenRule> brokenRules);

		bool ValidateExistence(T entity, ValidatorPersistenceOperation operation,
			out IEnumerable<IBrokenRule> brokenRules);
	}
}
