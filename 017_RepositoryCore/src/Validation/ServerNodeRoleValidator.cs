/*
 * Gives server node roles a persistence validator that reports no broken rules.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class ServerNodeRoleValidator : PersistenceValidator<ServerNodeRole>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(ServerNodeRole entity, ValidatorPersistenceOperation operation)
		{
			// Every role passes, whatever the operation.
			yield break;
		}
	}
}
