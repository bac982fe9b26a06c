/*
 * Checks a LocalConfig before it is persisted: Key is required and at most 255 characters, Value
 * is optional but at most 1024, and HostName is at most 255 and must pass HostnameIsValid.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class LocalConfigValidator : PersistenceValidator<LocalConfig>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(LocalConfig entity, ValidatorPersistenceOperation operation)
        {
            // The length rule and the empty rule for Key cannot both fire, yet both report the
            // same "key" message.
            if( !string.IsNullOrEmpty( entity.Key ) && entity.Key.Length > 255 )
                yield return new BrokenRule(entity, () => entity.Key, String.Format( QRS.repository_core_validation_templates_validator_invalid_value, "key" ) );

            if( string.IsNullOrEmpty( entity.Key ) )
                yield return new BrokenRule(entity, () => entity.Key, String.Format( QRS.repository_core_validation_templates_validator_invalid_value, "key" ) );

            if( !string.IsNullOrEmpty( entity.Value ) && entity.Value.Length > 1024 )
                yield return new BrokenRule(entity, () => entity.Value, String.Format( QRS.repository_core_validation_templates_validator_invalid_value, "value" ) );

            if (!string.IsNullOrEmpty(entity.HostName) && entity.HostName.Length > 255)
                yield return new BrokenRule(entity, () => entity.HostName, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "hostName"));

            // Runs on every host name, null or empty included, so a 300-character host name that
            // HostnameIsValid also rejects yields two "hostName" rules.
            if (!HostnameIsValid(entity.HostName, false))
                yield return new BrokenRule(entity, () => entity.HostName, String.Format(QRS.repository_core_validation_templates_validator_invalid_value, "hostName"));
        }
    }
}
