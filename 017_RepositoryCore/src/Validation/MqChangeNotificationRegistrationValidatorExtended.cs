/*
 * Checks a message-queue change-notification registration by asking the listener support whether
 * its entity type name and its changed-property filter are valid. Base rules come first. The two
 * checks then run in order, and the second uses the entity type resolved by the first. A
 * ValidationFailedException from either is turned into broken rules against the property whose
 * check failed.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Notification;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class MqChangeNotificationRegistrationValidatorExtended : MqChangeNotificationRegistrationValidator
    {
        private readonly IChangeNotificationListenerSupport _changeNotificationListenerSupport;

        public MqChangeNotificationRegistrationValidatorExtended(IChangeNotificationListenerSupport changeNotificationListenerSupport)
        {
            _changeNotificationListenerSupport = changeNotificationListenerSupport;

        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(MqChangeNotificationRegistration entity, ValidatorPersistenceOperation operation)
        {

            var brokenRules = base.ValidatePersistence(entity, operation);

            if (brokenRules != null)
            {
                foreach (var rule in brokenRules)
                {
                    yield return rule;
                }
            }


            // The exception is captured here and re-yielded outside the try, because C# does not
            // allow yield return inside a try block that has a catch clause.
            ValidationFailedException exception = null;
            string propertyName = null;
            try
            {
                // Set before each call so that, if that call throws, propertyName names the
                // property being checked; a failure in the first call means the second never runs.
                propertyName = "EntityTypeName";
                _changeNotificationListenerSupport.ValidateEntityType(entity.EntityTypeName, out var entityType);
                propertyName = "FilterChangedPropertyName";
                _changeNotificationListenerSupport.ValidatePropertyName(entityType, entity.FilterChangedPropertyName);
            }
            catch(ValidationFailedException validationFailedException)
            {
                exception = validationFailedException;
            }

            if (exception != null)
            {
                foreach (var rule in exception.AsBrokenRules(entity, propertyName))
                {
                    yield return rule;
                }
            }
        }
    }
}
