/*
 * Checks an engine service settings entity against fixed ranges, string length limits and a set of
 * allowed mode values before it is persisted, yielding one broken rule for each failed check. The
 * method is an iterator, so no check runs until the caller enumerates the result. Checks run one
 * after another and a failure does not stop the rest, so a single pass reports every violation.
 * Each rule pairs the property name with the shared invalid-value template, filled with the
 * camel-cased field name.
 */
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Localization;
using Repository.Domain.Validation;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    /// <summary>
    /// Validator for the settings object that EngineServiceValidator hands its Settings to; each
    /// rule names both the entity and the failing property.
    /// </summary>
    internal class EngineServiceSettingsValidator : PersistenceValidator<EngineServiceSettings>
    {
        protected override IEnumerable<IBrokenRule> ValidatePersistence(EngineServiceSettings entity, ValidatorPersistenceOperation operation)
        {
            // AutosaveInterval must not be negative; 0 is accepted.
            if (entity.AutosaveInterval < 0)
            {
                yield return new BrokenRule(entity, "AutosaveInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "autosaveInterval"));
            }
            if (entity.AutosaveInterval > int.MaxValue)
            {
                yield return new BrokenRule(entity, "AutosaveInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "autosaveInterval"));
            }
            // DocumentTimeout follows the same lower bound: 0 passes, -1 fails.
            if (entity.DocumentTimeout < 0)
            {
                yield return new BrokenRule(entity, "DocumentTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "documentTimeout"));
            }
            if (entity.DocumentTimeout > int.MaxValue)
            {
                yield return new BrokenRule(entity, "DocumentTimeout", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "documentTimeout"));
            }
            // A null or empty TableFilesDirectory skips the length check and is accepted. A
            // non-empty one may hold up to 32767 characters, so 32768 characters fails.
            if (!string.IsNullOrEmpty(entity.TableFilesDirectory) && entity.TableFilesDirectory.Length > 32767)
            {
                yield return new BrokenRule(entity, "TableFilesDirectory", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "tableFilesDirectory"));
            }
            // The null-or-empty guard keeps this length check from dereferencing null. An empty
            // value is reported by the next check instead.
            if (!string.IsNullOrEmpty(entity.DocumentDirectory) && entity.DocumentDirectory.Length > 32767)
            {
                yield return new BrokenRule(entity, "DocumentDirectory", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "documentDirectory"));
            }
            // DocumentDirectory is required. Together with the length check above, it must be 1 to
            // 32767 characters long, and any one value breaks at most one of the two rules.
            if (string.IsNullOrEmpty(entity.DocumentDirectory))
            {
                yield return new BrokenRule(entity, "DocumentDirectory", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "documentDirectory"));
            }
            // GenericUndoBufferMaxSize must lie in 0..999 inclusive; 999 passes and 1000 fails.
            if (entity.GenericUndoBufferMaxSize < 0)
            {
                yield return new BrokenRule(entity, "GenericUndoBufferMaxSize", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "genericUndoBufferMaxSize"));
            }
            if (entity.GenericUndoBufferMaxSize > 999)
            {
                yield return new BrokenRule(entity, "GenericUndoBufferMaxSize", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "genericUndoBufferMaxSize"));
            }
            // GlobalLogMinuteInterval must lie in 1..100 inclusive. Unlike most fields here, 0
            // fails.
            if (entity.GlobalLogMinuteInterval < 1)
            {
                yield return new BrokenRule(entity, "GlobalLogMinuteInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "globalLogMinuteInterval"));
            }
            if (entity.GlobalLogMinuteInterval > 100)
            {
                yield return new BrokenRule(entity, "GlobalLogMinuteInterval", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "globalLogMinuteInterval"));
            }
            // WorkingSetSizeLoPct is a percentage in 0..100 inclusive.
            if (entity.WorkingSetSizeLoPct < 0)
            {
                yield return new BrokenRule(entity, "WorkingSetSizeLoPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeLoPct"));
            }
            if (entity.WorkingSetSizeLoPct > 100)
            {
                yield return new BrokenRule(entity, "WorkingSetSizeLoPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeLoPct"));
            }
            // WorkingSetSizeHiPct has the same 0..100 range and is checked on its own, apart from
            // the low value.
            if (entity.WorkingSetSizeHiPct < 0)
            {
                yield return new BrokenRule(entity, "WorkingSetSizeHiPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeHiPct"));
            }
            if (entity.WorkingSetSizeHiPct > 100)
            {
                yield return new BrokenRule(entity, "WorkingSetSizeHiPct", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeHiPct"));
            }
            // The mode is stored as an int and must equal one of the three listed
            // WorkingSetSizeModeOption values after casting. Any other integer yields a rule.
            if (entity.WorkingSetSizeMode != (int)WorkingSetSizeModeOption.LowOnly && entity.WorkingSetSizeMode != (int)WorkingSetSizeModeOption.High && entity.WorkingSetSizeMode != (int)WorkingSetSizeModeOption.LowHigh)
            {
                yield return new BrokenRule(entity, "WorkingSetSizeMode", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "workingSetSizeMode"));
            }
            // CpuThrottlePercentage must lie in 0..100 inclusive; 101 fails.
            if (entity.CpuThrottlePercentage < 0)
            {
                yield return new BrokenRule(entity, "CpuThrottlePercentage", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "cpuThrottlePercentage"));
            }
            if (entity.CpuThrottlePercentage > 100)
            {
                yield return new BrokenRule(entity, "CpuThrottlePercentage", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "cpuThrottlePercentage"));
            }

            // For the three time limits the lowest accepted value is -1 rather than 0, so -1
            // passes and -2 fails. Values up to 2147483 inclusive pass.
            if (entity.ObjectTimeLimitSec < -1)
            {
                yield return new BrokenRule(entity, "ObjectTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "objectTimeLimitSec"));
            }
            if (entity.ObjectTimeLimitSec > 2147483)
            {
                yield return new BrokenRule(entity, "ObjectTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "objectTimeLimitSec"));
            }
            // ExportTimeLimitSec uses the same -1..2147483 range as ObjectTimeLimitSec.
            if (entity.ExportTimeLimitSec < -1)
            {
                yield return new BrokenRule(entity, "ExportTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "exportTimeLimitSec"));
            }
            if (entity.ExportTimeLimitSec > 2147483)
            {
                yield return new BrokenRule(entity, "ExportTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "exportTimeLimitSec"));
            }
            // ReloadTimeLimitSec uses the same -1..2147483 range.
            if (entity.ReloadTimeLimitSec < -1)
            {
                yield return new BrokenRule(entity, "ReloadTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadTimeLimitSec"));
            }
            if (entity.ReloadTimeLimitSec > 2147483)
            {
                yield return new BrokenRule(entity, "ReloadTimeLimitSec", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadTimeLimitSec"));
            }


            if (!string.IsNullOrEmpty(entity.CustomSettings) && entity.CustomSettings.Length < 0)
            {
                yield return new BrokenRule(entity, "CustomSettings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "customSettings"));
            }
            // CustomSettings may be null or empty. Otherwise it may hold up to 32767 characters.
            if (!string.IsNullOrEmpty(entity.CustomSettings) && entity.CustomSettings.Length > 32767)
            {
                yield return new BrokenRule(entity, "CustomSettings", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "customSettings"));
            }

            // For the three memory limits, -1 is the lowest accepted value, so -2 yields a rule.
            if (entity.HyperCubeMemoryLimit < -1)
            {
                yield return new BrokenRule(entity, "HyperCubeMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "hyperCubeMemoryLimit"));
            }
            if (entity.HyperCubeMemoryLimit > long.MaxValue)
            {
                yield return new BrokenRule(entity, "HyperCubeMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "hyperCubeMemoryLimit"));
            }
            // ExportMemoryLimit shares the -1 lower bound.
            if (entity.ExportMemoryLimit < -1)
            {
                yield return new BrokenRule(entity, "ExportMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "exportMemoryLimit"));
            }
            if (entity.ExportMemoryLimit > long.MaxValue)
            {
                yield return new BrokenRule(entity, "ExportMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "exportMemoryLimit"));
            }
            // ReloadMemoryLimit shares the -1 lower bound.
            if (entity.ReloadMemoryLimit < -1)
            {
                yield return new BrokenRule(entity, "ReloadMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadMemoryLimit"));
            }
            if (entity.ReloadMemoryLimit > long.MaxValue)
            {
                yield return new BrokenRule(entity, "ReloadMemoryLimit", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "reloadMemoryLimit"));
            }

            // QrsHttpNotificationPort must be a TCP port number in 1..65535. Port 0 and 65536 both
            // fail.
            if (entity.QrsHttpNotificationPort < 1)
            {
                yield return new BrokenRule(entity, "QrsHttpNotificationPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "qrsHttpNotificationPort"));
            }
            if (entity.QrsHttpNotificationPort > 65535)
            {
                yield return new BrokenRule(entity, "QrsHttpNotificationPort", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "qrsHttpNotificationPort"));
            }
        }
    }
}
