/*
 * Extends the schema event validator with format checks on the increment description and on each
 * schema filter description. The base class's broken rules are yielded first, then this class's
 * own rules, all through lazy iterators, so nothing runs until the caller enumerates the result.
 * Each filter description is parsed into minute, hour, weekday prefix, weekday, day of month and
 * month fields, and each field's comma-separated numbers must fall within a fixed inclusive range.
 * A logger taken from the injected log manager is passed to every parse call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.SchedulerEvent;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class SchemaEventSettingsValidatorExtended : SchemaEventValidator
    {
        private readonly IQSLog _log;

        public SchemaEventSettingsValidatorExtended(
            IModelRepository<SchemaEventOperational> repositoryOperational,
            IModelRepository<ReloadTask> repositoryReloadTask,
            IModelRepository<UserSyncTask> repositoryUserSyncTask,
            IModelRepository<ExternalProgramTask> repositoryExternalProgramTask,
            IQSLogManager logManager)
            : base(repositoryOperational, repositoryReloadTask, repositoryUserSyncTask, repositoryExternalProgramTask)
        {
            _log = logManager.GetLogger(Facility.Repository, typeof(SchemaEventSettingsValidatorExtended));
        }

        /// <summary>
        /// The order of the yielded rules is base rules, then the increment description rule, then
        /// every rule from the filter descriptions; a null base sequence is skipped rather than
        /// enumerated.
        /// </summary>
        protected override IEnumerable<IBrokenRule> ValidatePersistence(SchemaEvent entity, ValidatorPersistenceOperation operation)
        {
            var base_brokenRules = base.ValidatePersistence(entity, operation);
            
            if (base_brokenRules != null)
            {
                foreach (IBrokenRule brokenRule in base_brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // This rule names no property, so it applies to the entity as a whole.
            if (!SchemaEventSupport.TryParseIncrementDescription(_log, entity.IncrementDescription))
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_schemaeventvalidatorextended_incrementdescription_format_error);
            }

            var iterateIBrokenRuleResultStream = ValidateSchemaFilterDescriptions(entity);
            foreach (var brokenRule in iterateIBrokenRuleResultStream)
            {
                yield return brokenRule;
            }
        }

        /// <summary>
        /// The checks run once for each filter description, and a single description can yield
        /// several rules, one for each field out of range. The start and expiration check runs only
        /// once, after the loop.
        /// </summary>
        private IEnumerable<IBrokenRule> ValidateSchemaFilterDescriptions(SchemaEvent entity)
        {
            foreach (var schemaFilterDescription in entity.SchemaFilterDescription)
            {
                string minutes, hours, weekDayPrefix, weekDays, daysInMonth, months;
                DateTime startDate, expirationDate;
                // When the description cannot be parsed, a format rule is yielded for it.
                if (!SchemaEventSupport.TryParseSchemaFilterDescription(
                        _log,
                        schemaFilterDescription,
                        out minutes,
                        out hours,
                        out weekDayPrefix,
                        out weekDays,
                        out startDate,
                        out daysInMonth,
                        out months,
                        out expirationDate
                    ))
                {
                    yield return new BrokenRule(entity, () => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_format_error);
                }

                // The bounds are inclusive. For example, minutes "30,5,*" lose the "*", sort to 5
                // and 30, and pass because 5 >= 0 and 30 <= 60.
                if (!ValidateInterval(minutes.Split(',').ToList(), 0, 60))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "Minute", 0, 60));
                }

                if (!ValidateInterval(hours.Split(',').ToList(), 1, 24))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "Hour", 1, 24));
                }

                if (!ValidateInterval(weekDayPrefix.Split(',').ToList(), 1, 4))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "WeekDayPrefix", 1, 4));
                }

                if (!ValidateInterval(weekDays.Split(',').ToList(), 0, 6))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "WeekDay", 0, 6));
                }

                if (!ValidateInterval(daysInMonth.Split(',').ToList(), 1, 31))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "DaysInMonth", 1, 31));
                }

                if (!ValidateInterval(months.Split(',').ToList(), 1, 12))
                {
                    yield return new BrokenRule(entity, new LocalizedResource(() => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_interval_error,
                        "Month", 1, 12));
                }

            }

            // This compares the entity's own StartDate and ExpirationDate, not the dates parsed
            // above, and it is skipped when either of them equals DateTimeUtilities.SQLMinValue.
            if (entity.StartDate >= entity.ExpirationDate && entity.ExpirationDate != DateTimeUtilities.SQLMinValue && entity.StartDate != DateTimeUtilities.SQLMinValue)
            {
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_schemaeventvalidatorextended_schemafilterdescription_expiration_date_after_start_date);
            }
        }

        /// <summary>
        /// This removes items from the list it is given and sorts that same list in place. The
        /// tokens "*", "¤" and "-" are dropped first, and a list left empty passes.
        /// </summary>
        private static bool ValidateInterval(List<string> numbers, int floor, int ceiling)
        {
            numbers.RemoveAll(x => x == "*" || x == "¤" || x == "-");
            if (numbers.Count == 0)
                return true;

            // The sort is numeric when both items parse as integers and ordinal otherwise. With
            // "10,2", it gives 2 and then 10, where a plain string sort would put "10" first.
            numbers.Sort((x, y) =>
            {
                int valueX, valueY;
                if (int.TryParse(x, out valueX) && int.TryParse(y, out valueY))
                    return valueX.CompareTo(valueY);
                return string.CompareOrdinal(x, y);
            });

            // Only the two ends of the sorted list are checked. If either end is not an integer,
            // an InvalidCastException is thrown instead of a rule being returned.
            var lowest = numbers[0];
            int intLowest;
            if (!int.TryParse(lowest, out intLowest))
                throw new InvalidCastException("Failed to cast lowest value of interval");

            var highest = numbers[numbers.Count - 1];
            int intHighest;
            if (!int.TryParse(highest, out intHighest))
                throw new InvalidCastException("Failed to cast highest value of interval");

            return intLowest >= floor && intHighest <= ceiling;
        }
    }
}
