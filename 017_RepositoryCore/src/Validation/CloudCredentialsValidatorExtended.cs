/*
 * Adds stream-based checks to the base cloud credentials validator. An added credential is refused
 * when its stream already has one. An update may not alter the authentication id, key or cloud
 * URI, nor move the credential to another stream. Because the method is an iterator, nothing runs,
 * including the base call, until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class CloudCredentialsValidatorExtended : CloudCredentialsValidator
    {
        private readonly IRepositoryFactoryFacade _repositoryFactory;

        public CloudCredentialsValidatorExtended(IModelRepository<User> repositoryUser, IModelRepository<Stream> repositoryStream, IRepositoryFactoryFacade repositoryFactory) :
            base(repositoryUser, repositoryStream)
        {
            this._repositoryFactory = repositoryFactory;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(CloudCredentials entity, ValidatorPersistenceOperation operation)
        {
            // Base rules are yielded first; a null result from the base contributes nothing.
            var rules = base.ValidatePersistence(entity, operation);
            if (rules != null)
            {
                foreach (var x in rules)
                    yield return x;
            }

            // validation is being performed when the credential is added to stream, not when it is being assigned to stream.
            if (operation == ValidatorPersistenceOperation.Add)
            {
                var credentialRepository = this._repositoryFactory.GetModelRepository<CloudCredentials>();

                // When entity.Stream is null the predicate is false for every record, so an add
                // without a stream is never refused here.
                if (credentialRepository.GetAll(credential => credential.Stream != null && entity.Stream != null && credential.Stream.ID == entity.Stream.ID).Any())
                {
                    yield return new BrokenRule(entity, QRS.repository_core_validation_cloudcredentialsvalidator_multiple_credentials_not_allowed);
                }

            }
            if (operation == ValidatorPersistenceOperation.Update)
            {
                var credentialRepository = this._repositoryFactory.GetModelRepository<CloudCredentials>();
                // The stored record must exist here, because it is dereferenced below. Either
                // Stream may be null.
                var cloudCredentials = credentialRepository.GetOrDefault(entity.ID);
                // Compares all three fields with culture-sensitive rules; any difference,
                // including null against a value, yields a single rule.
                if (String.Compare(entity.AuthenticationId, cloudCredentials.AuthenticationId, StringComparison.CurrentCulture) != 0
                    || String.Compare(entity.AuthenticationKey, cloudCredentials.AuthenticationKey, StringComparison.CurrentCulture) != 0
                    || String.Compare(entity.CloudUri, cloudCredentials.CloudUri, StringComparison.CurrentCulture) != 0)
                {
                    yield return new BrokenRule(entity, QRS.repository_core_validation_cloudcredentialsvalidator_not_allowed_to_update_cloudcredentials);
                }
                // Only a change between two non-null streams is refused; setting or clearing the
                // stream passes this check.
                if (cloudCredentials.Stream != null && entity.Stream != null && cloudCredentials.Stream.ID != entity.Stream.ID)
                {
                    yield return new BrokenRule(entity, QRS.repository_core_validation_cloudcredentialsvalidator_not_allowed_to_change_stream);
                }
            }
        }

    }
}
