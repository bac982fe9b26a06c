/*
 * Checks an OdagRequest before it is persisted and yields one broken rule for each failed check,
 * each naming the property at fault and carrying the localized invalid-value template. String
 * properties get length bounds, Engine is also passed to the HostnameIsValid helper, and the four
 * referenced entities must have a non-empty ID that exists in the matching repository. Because the
 * method is an iterator, nothing runs until a caller enumerates the result, including the
 * repository lookups, and rules come out in source order. Several checks can fire for the same
 * property, so a caller may see more than one rule with the same name.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
    internal class OdagRequestValidator : PersistenceValidator<OdagRequest>
    {
        /// <summary>
        /// Repositories used only for existence lookups by ID: users for Owner, links for Link,
        /// apps for GeneratedApp and engine groups for EngineGroup.
        /// </summary>
        private readonly IModelRepository<User> _repositoryUser;
        private readonly IModelRepository<OdagLink> _repositoryOdagLink;
        private readonly IModelRepository<App> _repositoryApp;
        private readonly IModelRepository<OdagEngineGroup> _repositoryOdagEngineGroup;

        protected override IEnumerable<IBrokenRule> ValidatePersistence(OdagRequest entity, ValidatorPersistenceOperation operation)
        {
            // A null or empty value skips the check, and only a value longer than 255 characters
            // is rejected, so 255 characters pass and 256 yield one rule.
            if (!String.IsNullOrEmpty(entity.CreatedByAnonymousUser) && entity.CreatedByAnonymousUser.Length > 255) 
                yield return new BrokenRule(entity, "CreatedByAnonymousUser", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "createdByAnonymousUser"));

            if (!String.IsNullOrEmpty(entity.SelectionAppId) && entity.SelectionAppId.Length < 1) 
                yield return new BrokenRule(entity, "SelectionAppId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppId"));

            // SelectionAppId has the tighter limit of 60 characters, shared only with
            // ParentRequestId, so a 61-character ID yields one rule here.
            if (!String.IsNullOrEmpty(entity.SelectionAppId) && entity.SelectionAppId.Length > 60) 
                yield return new BrokenRule(entity, "SelectionAppId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppId"));

            if (!String.IsNullOrEmpty(entity.SelectionAppOrigName) && entity.SelectionAppOrigName.Length < 1) 
                yield return new BrokenRule(entity, "SelectionAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppOrigName"));

            if (!String.IsNullOrEmpty(entity.SelectionAppOrigName) && entity.SelectionAppOrigName.Length > 255) 
                yield return new BrokenRule(entity, "SelectionAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "selectionAppOrigName"));

            // Sheetname allows 256 characters, one more than the other name fields, so a
            // 256-character value passes here but the same length fails on TargetSheet.
            if (!String.IsNullOrEmpty(entity.Sheetname) && entity.Sheetname.Length > 256) 
                yield return new BrokenRule(entity, "Sheetname", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "sheetname"));

            if (!String.IsNullOrEmpty(entity.ClientContextHandle) && entity.ClientContextHandle.Length > 255) 
                yield return new BrokenRule(entity, "ClientContextHandle", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "clientContextHandle"));

            if (!String.IsNullOrEmpty(entity.TargetSheet) && entity.TargetSheet.Length > 255) 
                yield return new BrokenRule(entity, "TargetSheet", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "targetSheet"));

            if (!String.IsNullOrEmpty(entity.GeneratedAppOrigName) && entity.GeneratedAppOrigName.Length < 1) 
                yield return new BrokenRule(entity, "GeneratedAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "generatedAppOrigName"));

            if (!String.IsNullOrEmpty(entity.GeneratedAppOrigName) && entity.GeneratedAppOrigName.Length > 255) 
                yield return new BrokenRule(entity, "GeneratedAppOrigName", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "generatedAppOrigName"));

            if (!String.IsNullOrEmpty(entity.ParentRequestId) && entity.ParentRequestId.Length < 1) 
                yield return new BrokenRule(entity, "ParentRequestId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "parentRequestId"));

            if (!String.IsNullOrEmpty(entity.ParentRequestId) && entity.ParentRequestId.Length > 60) 
                yield return new BrokenRule(entity, "ParentRequestId", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "parentRequestId"));

            if (!String.IsNullOrEmpty(entity.Engine) && entity.Engine.Length < 1) 
                yield return new BrokenRule(entity, "Engine", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engine"));

            // An Engine longer than 255 characters gets this rule and can also fail the hostname
            // check below, which gives two Engine rules for one value.
            if (!String.IsNullOrEmpty(entity.Engine) && entity.Engine.Length > 255) 
                yield return new BrokenRule(entity, "Engine", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engine"));

            // Unlike the length checks, this call has no null-or-empty guard, so whether a missing
            // Engine is accepted depends on HostnameIsValid and the true flag passed to it.
            if (!HostnameIsValid(entity.Engine, true)) 
                yield return new BrokenRule( entity, "Engine", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engine"));

            // Owner is required. A null owner, or one with an empty ID, yields this rule and does
            // not reach the lookup below.
            if (entity.Owner == null || entity.Owner.ID == Guid.Empty) 
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner"));

            // This check is reached only with a non-empty owner ID, so the user repository is
            // never queried for Guid.Empty. The missing ID is appended to the message text.
            if (entity.Owner != null && entity.Owner.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.Owner.ID)) 
                yield return new BrokenRule(entity, "Owner", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "owner with NonExisting GuID: " + entity.Owner.ID));
            
            // Link, GeneratedApp and EngineGroup are optional, so a null reference passes. An
            // empty ID yields a fixed "EMPTY GuID" rule, and only a non-empty ID is looked up. The
            // two conditions for each reference exclude each other, so each reference gives at
            // most one rule.
            if (entity.Link != null && entity.Link.ID == Guid.Empty) 
                yield return new BrokenRule(entity, "Link", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "link with EMPTY GuID"));
            
            // The ID is concatenated into the message. For example, a link that is not found gives
            // "link with NonExisting GuID: " followed by the GUID's default string form.
            if (entity.Link != null && entity.Link.ID != Guid.Empty && !_repositoryOdagLink.ExistsByID(entity.Link.ID)) 
                yield return new BrokenRule(entity, "Link", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "link with NonExisting GuID: "+entity.Link.ID));
           
            if (entity.GeneratedApp != null && entity.GeneratedApp.ID == Guid.Empty) 
                yield return new BrokenRule(entity, "GeneratedApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "generatedApp with EMPTY GuID"));
            
            // Follows the same pattern as Link, but the lookup goes to the app repository.
            if (entity.GeneratedApp != null && entity.GeneratedApp.ID != Guid.Empty && !_repositoryApp.ExistsByID(entity.GeneratedApp.ID)) 
                yield return new BrokenRule(entity, "GeneratedApp", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "generatedApp with NonExisting GuID: "+entity.GeneratedApp.ID));
            
            if (entity.EngineGroup != null && entity.EngineGroup.ID == Guid.Empty) 
                yield return new BrokenRule(entity, "EngineGroup", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engineGroup with EMPTY GuID"));
            
            // This is the last check, and the EngineGroup ID is looked up in the engine-group
            // repository.
            if (entity.EngineGroup != null && entity.EngineGroup.ID != Guid.Empty && !_repositoryOdagEngineGroup.ExistsByID(entity.EngineGroup.ID)) 
                yield return new BrokenRule(entity, "EngineGroup", new LocalizedResource(() => QRS.repository_core_validation_templates_validator_invalid_value, "engineGroup with NonExisting GuID: "+entity.EngineGroup.ID));
            
        }

        /// <summary>
        /// Takes one repository for each referenced entity type and keeps it for the lookups in
        /// ValidatePersistence. None of them is used until a caller enumerates the rules.
        /// </summary>
        public OdagRequestValidator(IModelRepository<User> repositoryUser, IModelRepository<OdagLink> repositoryOdagLink, IModelRepository<App> repositoryApp, IModelRepository<OdagEngineGroup> repositoryOdagEngineGroup)
        {
            _repositoryUser = repositoryUser;
            _repositoryOdagLink = repositoryOdagLink;
            _repositoryApp = repositoryApp;
            _repositoryOdagEngineGroup = repositoryOdagEngineGroup;
        }
    }
}
