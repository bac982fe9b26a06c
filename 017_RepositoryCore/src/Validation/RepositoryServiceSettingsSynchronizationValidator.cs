/*
 * Keeps the synchronization interval within 1 to 600000 and both snapshot intervals within 1 to
 * 1000000, with inclusive bounds. It yields an invalid-value broken rule for each property outside
 * its range. The lower and upper checks on one property cannot both hold, so each property
 * contributes at most one rule.
 */
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	internal class RepositoryServiceSettingsSynchronizationValidator : PersistenceValidator<RepositoryServiceSettingsSynchronization>
	{
		protected override IEnumerable<IBrokenRule> ValidatePersistence(RepositoryServiceSettingsSynchronization entity, ValidatorPersistenceOperation operation)
		{
			if (entity.SynchronizationInterval < 1)
			{
				yield return new BrokenRule(entity, "SynchronizationInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "synchronizationInterval" }));
			}
			// A SynchronizationInterval of 600000 passes and 600001 fails. Both bounds report
			// under the same property name and message, so a caller cannot tell which one was
			// crossed.
			if (entity.SynchronizationInterval > 600000)
			{
				yield return new BrokenRule(entity, "SynchronizationInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "synchronizationInterval" }));
			}
			if (entity.SnapshotTimeInterval < 1)
			{
				yield return new BrokenRule(entity, "SnapshotTimeInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "snapshotTimeInterval" }));
			}
			if (entity.SnapshotTimeInterval > 1000000)
			{
				yield return new BrokenRule(entity, "SnapshotTimeInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "snapshotTimeInterval" }));
			}
			// The size interval has the same upper limit of 1000000 as the time interval, but it
			// is checked separately.
			if (entity.SnapshotSizeInterval < 1)
			{
				yield return new BrokenRule(entity, "SnapshotSizeInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "snapshotSizeInterval" }));
			}
			if (entity.SnapshotSizeInterval > 1000000)
			{
				yield return new BrokenRule(entity, "SnapshotSizeInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, new object[] { "snapshotSizeInterval" }));
			}
		}
	}
}
