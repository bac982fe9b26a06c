/*
 * Validates log-verbosity settings without any checks: the iterator ends at once, so every entity
 * yields an empty sequence of broken rules.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceSettingsLogVerbosityValidator : PersistenceValidator<RepositoryServiceSettingsLogVerbosity>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryServiceSettingsLogVerbosity entity, ValidatorPersistenceOperation operation)
		{
			yield break;
		}
	}
}
