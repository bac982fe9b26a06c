/*
 * Checks a ProxyServiceCertificate before persistence. The certificate text must be present and at
 * most 65536 characters long. The referenced ProxyService must be set, must have a non-default ID
 * and must exist in the injected repository. Each failed check yields its own BrokenRule from a
 * lazy iterator.
 */
using Repository.Domain.Model;
using Repository.Domain.Validation;
using System.Collections.Generic;
using System;
using Repository.Domain.Repository.Common;
using Repository.Core.Validation.Common;
using Repository.Localization;
using Garvovex.Sense.Common;

namespace Repository.Core.Validation
{
    internal class ProxyServiceCertificateValidator : PersistenceValidator<ProxyServiceCertificate>
    {
        private readonly IModelRepository<ProxyService> _repositoryProxyService;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(ProxyServiceCertificate entity, ValidatorPersistenceOperation operation)
        {
            if (!string.IsNullOrEmpty(entity.X509Certificate) && entity.X509Certificate.Length < 0)
                yield return new BrokenRule(entity, "X509Certificate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "x509Certificate"));

            if (!string.IsNullOrEmpty(entity.X509Certificate) && entity.X509Certificate.Length > 65536)
                yield return new BrokenRule(entity, "X509Certificate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "x509Certificate"));

            // Null or empty text fails here. The length checks above skip such values, so an empty
            // certificate yields exactly one rule.
            if (string.IsNullOrEmpty(entity.X509Certificate))
                yield return new BrokenRule(entity, "X509Certificate", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "x509Certificate"));

            // A missing reference and a reference with the default Guid ID are both reported as
            // unset, and the existence lookup below is then skipped.
            if (entity.ProxyService == null || entity.ProxyService.ID == default(System.Guid))
                yield return new BrokenRule(entity, "ProxyService", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "proxyService"));

            // Only a set, non-default ID reaches the repository lookup, so each entity costs at
            // most one ExistsByID call. The message includes the ID that was not found.
            if (entity.ProxyService != null && entity.ProxyService.ID != default(Guid) && !_repositoryProxyService.ExistsByID(entity.ProxyService.ID))
                yield return new BrokenRule(entity, "ProxyService", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "proxyService with NonExisting GuID: " + entity.ProxyService.ID));
        }

        public ProxyServiceCertificateValidator(IModelRepository<ProxyService> repositoryProxyService)
        {
            _repositoryProxyService = repositoryProxyService;
        }
    }
}
