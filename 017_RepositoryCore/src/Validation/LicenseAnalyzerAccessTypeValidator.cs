/*
 * Checks a LicenseAnalyzerAccessType before persistence. The optional deleted-user strings are
 * length-bounded, and an attached User must carry a non-empty ID that the injected user repository
 * reports as existing. Rules come out lazily through yield return, so the repository lookup runs
 * only when the caller enumerates that far.
 */
using System;
using System.Collections.Generic;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
	// ReSharper disable once ClassNeverInstantiated.Global
	internal class LicenseAnalyzerAccessTypeValidator : PersistenceValidator<LicenseAnalyzerAccessType>
	{
		/// <summary>
		/// Used only for the existence lookup of the referenced user, and set once by the
		/// constructor.
		/// </summary>
		private readonly IModelRepository<User> _repositoryUser;

		protected override IEnumerable<IBrokenRule> ValidatePersistence(LicenseAnalyzerAccessType entity, ValidatorPersistenceOperation operation)
		{
			if (!string.IsNullOrEmpty(entity.DeletedUserId) && entity.DeletedUserId.Length < 1)
			{
				yield return new BrokenRule(entity, "DeletedUserId", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("deletedUserId"));
			}
			// DeletedUserId and DeletedUserDirectory are optional: null or empty is accepted, and
			// 255 characters is the longest value that passes.
			if (!string.IsNullOrEmpty(entity.DeletedUserId) && entity.DeletedUserId.Length > 255)
			{
				yield return new BrokenRule(entity, "DeletedUserId", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("deletedUserId"));
			}
			if (!string.IsNullOrEmpty(entity.DeletedUserDirectory) && entity.DeletedUserDirectory.Length < 1)
			{
				yield return new BrokenRule(entity, "DeletedUserDirectory", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("deletedUserDirectory"));
			}
			if (!string.IsNullOrEmpty(entity.DeletedUserDirectory) && entity.DeletedUserDirectory.Length > 255)
			{
				yield return new BrokenRule(entity, "DeletedUserDirectory", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("deletedUserDirectory"));
			}
			// A null User is allowed. The two User checks split on the ID, so at most one of them
			// fires, and an empty Guid never reaches the repository.
			if (entity.User != null && entity.User.ID == Guid.Empty)
			{
				yield return new BrokenRule(entity, "User", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("user with EMPTY GuID"));
			}
			// The failing ID is appended to the message parameter, so the rule names which user
			// was not found.
			if (entity.User != null && entity.User.ID != Guid.Empty && !_repositoryUser.ExistsByID(entity.User.ID))
			{
				yield return new BrokenRule(entity, "User", QRS.repository_core_validation_templates_validator_invalid_value.SetParameters("user with NonExisting GuID: " + entity.User.ID));
			}
		}

		public LicenseAnalyzerAccessTypeValidator(IModelRepository<User> repositoryUser)
		{
			_repositoryUser = repositoryUser;
		}
	}
}
