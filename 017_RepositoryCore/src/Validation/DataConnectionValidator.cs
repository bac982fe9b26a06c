/*
 * Validates a data connection before it is saved, in this order: field presence and length limits,
 * a character filter on the name, the owner reference, key uniqueness on creation, each attached
 * custom property value, and finally a check across the whole custom property set. Rules are
 * yielded lazily in that fixed order, so a caller that stops enumerating early skips the later
 * repository queries. Two repositories back the existence and uniqueness lookups, and two injected
 * validators handle the custom properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;

using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class DataConnectionValidator 
        : PersistenceValidator<DataConnection>
    {
        /// <summary>
        /// Queried only on Post, to find other stored connections that share this entity's key.
        /// </summary>
        private readonly IModelRepository<DataConnection> _repositoryDataConnection;
        private readonly IEntityValidator<CustomPropertyValue> _validatorCustomProperties;
        private readonly ICustomPropertiesValidator _customPropertiesValidator;
        private readonly IModelRepository<User> _repositoryUser;
        protected override IEnumerable<IBrokenRule> ValidatePersistence(DataConnection entity, ValidatorPersistenceOperation operation)
        {
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length < 1)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            // Name must be present, at most 256 characters long and free of forbidden characters.
            // Each failed check adds its own rule, so a 300-character name containing a colon
            // yields two Name rules.
            if (!String.IsNullOrEmpty(entity.Name) && entity.Name.Length > 256)
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            if (String.IsNullOrEmpty(entity.Name))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            
            // The pattern rejects any name that contains a backslash, slash, colon, asterisk,
            // question mark, double quote, angle bracket, pipe or an ASCII control character from
            // 0x00 to 0x1F.
            if (!String.IsNullOrEmpty(entity.Name) && !Regex.IsMatch(@entity.Name, @"^[^\\/:*?""<>|\x00-\x1f]+$", RegexOptions.IgnoreCase))
                yield return new BrokenRule(entity, "Name", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "name"));            

            // Connectionstring is required and may hold up to 100000 characters. Type, Username
            // and Password are optional but capped at 500, 500 and 4096 characters.
            if (!String.IsNullOrEmpty(entity.Connectionstring) && entity.Connectionstring.Length > 100000)
                yield return new BrokenRule(entity, "Connectionstring", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "connectionstring"));            
            if (String.IsNullOrEmpty(entity.Connectionstring))
                yield return new BrokenRule(entity, "Connectionstring", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "connectionstring"));            
            if (!String.IsNullOrEmpty(entity.Type) && entity.Type.Length > 500)
                yield return new BrokenRule(entity, "Type", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "type"));            
            if (!String.IsNullOrEmpty(entity.Username) && entity.Username.Length > 500)
                yield return new BrokenRule(entity, "Username", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "username"));            
            if (!String.IsNullOrEmpty(entity.Password) && entity.Password.Length > 4096)
                yield return new BrokenRule(entity, "Password", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "password"));            

            // A null owner, or an owner whose ID is Guid.Empty, is rejected outright. Only a set
            // ID reaches the user repository, so at most one Owner rule appears.
            if (entity.Owner == null || entity.Owner.ID == default(Guid))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));            

            if (entity.Owner != null && entity.Owner.ID != default(Guid) && !_repositoryUser.ExistsByID(entity.Owner.ID))
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID.ToString()));            

            // Runs only on Post. It fetches stored connections that match the entity's key
            // expression and reports a clash if any of them has a different ID, so a record that
            // matches only itself does not count. Other operations skip this query.
            if (operation == ValidatorPersistenceOperation.Post && _repositoryDataConnection.GetAll(entity.GetKeyExpression()).Any(x => x.ID != entity.ID))
                yield return new BrokenRule(entity, () => QRS.repository_core_validation_templates_validator_index_violation);            


            // Each custom property value goes through the shared value validator, whose rules come
            // back through the out parameter and are passed on unchanged.
            foreach (var property in entity.CustomProperties)
            {
                IEnumerable<IBrokenRule> brokenRules;
                _validatorCustomProperties.ValidatePersistence(property, operation, out brokenRules);

                foreach (var brokenRule in brokenRules)
                    yield return brokenRule;
            }

            // Runs after the per-value checks and looks at the entity's custom properties as a
            // whole.
            foreach (var brokenRule in _customPropertiesValidator.ValidateCustomProperties(entity))
                yield return brokenRule;
        }

        public DataConnectionValidator(
            IModelRepository<DataConnection> repositoryDataConnection,
            IEntityValidator<CustomPropertyValue> validatorCustomProperties,
            ICustomPropertiesValidator customPropertiesValidator,
            IModelRepository<User> repositoryUser)
        {
            _repositoryDataConnection = repositoryDataConnection;
            _validatorCustomProperties = validatorCustomProperties;
            _customPropertiesValidator = customPropertiesValidator;
            _repositoryUser = repositoryUser;
        }
    }
}
