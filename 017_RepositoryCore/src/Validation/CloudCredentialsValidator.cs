/*
 * Checks a CloudCredentials entity before it is persisted and yields one broken rule for each
 * failed check. Each rule carries a localized "invalid value" message naming the field. Text
 * fields are checked for presence, length and pattern, and SyncInterval for its range. Owner and
 * Stream must be set and must exist in the user and stream repositories. Rules are produced
 * lazily, so checks and repository lookups run only as the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation
{
  /// <summary>
  /// Gets the user and stream repositories through its constructor and keeps no other state.
  /// </summary>
  internal class CloudCredentialsValidator : PersistenceValidator<CloudCredentials>
  {
    /// <summary>
    /// Used only to confirm that an Owner with a non-empty ID exists.
    /// </summary>
    private readonly IModelRepository<User> _repositoryUser;
    private readonly IModelRepository<Stream> _repositoryStream;
    
    protected override IEnumerable<IBrokenRule> ValidatePersistence(CloudCredentials entity, ValidatorPersistenceOperation operation)
    {
      if (!string.IsNullOrEmpty(entity.Name))
      {
        if (entity.Name.Length < 1)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).Name, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "name"));
        if (entity.Name.Length > 255)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).Name, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "name"));
      }
      // A null or empty Name yields exactly one rule here, because the length and pattern checks
      // around it are skipped for empty values.
      if (string.IsNullOrEmpty(entity.Name))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).Name, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "name"));
      if (!string.IsNullOrEmpty(entity.Name))
      {
        // Rejects names containing backslash, slash, colon, asterisk, question mark, double quote,
        // angle brackets, pipe or control characters 0x00 to 0x1F. For example, "a:b" fails this
        // check.
        if (!Regex.IsMatch(entity.Name, "^[^\\\\/:*?\"<>|\\x00-\\x1f]+$", RegexOptions.IgnoreCase))
          yield return new BrokenRule(entity, () => (null as CloudCredentials).Name, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "name"));
      }
      if (!string.IsNullOrEmpty(entity.AuthenticationId))
      {
        if (entity.AuthenticationId.Length > 511)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).AuthenticationId, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "authenticationId"));
      }
      // AuthenticationId is required, and the bound above allows up to 511 characters.
      if (string.IsNullOrEmpty(entity.AuthenticationId))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).AuthenticationId, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "authenticationId"));
      if (!string.IsNullOrEmpty(entity.AuthenticationKey))
      {
        if (entity.AuthenticationKey.Length < 0)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).AuthenticationKey, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "authenticationKey"));
        if (entity.AuthenticationKey.Length > 511)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).AuthenticationKey, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "authenticationKey"));
      }
      // AuthenticationKey is required in the same way as AuthenticationId.
      if (string.IsNullOrEmpty(entity.AuthenticationKey))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).AuthenticationKey, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "authenticationKey"));
      if (!string.IsNullOrEmpty(entity.CloudUri))
      {
        if (entity.CloudUri.Length > 1024)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).CloudUri, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudUri"));
      }
      // Runs even when CloudUri is null or empty, unlike the checks around it.
      if (!URLIsValid(entity.CloudUri, false))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).CloudUri, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudUri"));
      if (!string.IsNullOrEmpty(entity.CloudUri))
      {
        if (!Regex.IsMatch(entity.CloudUri, "^https:\\/\\/.+$", RegexOptions.IgnoreCase))
          yield return new BrokenRule(entity, () => (null as CloudCredentials).CloudUri, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "cloudUri"));
      }
      // Allows -1 and above.
      if (entity.SyncInterval < -1)
        yield return new BrokenRule(entity, () => (null as CloudCredentials).SyncInterval, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "syncInterval"));
      if (entity.SyncInterval > int.MaxValue)
        yield return new BrokenRule(entity, () => (null as CloudCredentials).SyncInterval, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "syncInterval"));
      if (!string.IsNullOrEmpty(entity.ApiPath))
      {
        if (entity.ApiPath.Length > 511)
          yield return new BrokenRule(entity, () => (null as CloudCredentials).ApiPath, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "apiPath"));
      }
      // A missing Owner or an empty Guid yields one rule without a repository lookup.
      if (entity.Owner == null || entity.Owner.ID == default(System.Guid))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).Owner, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "owner"));
      if (entity.Owner != null)
      {
        // The empty-Guid test short-circuits, so the lookup runs only for a real ID. A missing
        // user adds the ID to the message.
        if (!(entity.Owner.ID == default(System.Guid) || _repositoryUser.ExistsByID(entity.Owner.ID)))
          yield return new BrokenRule(entity, () => (null as CloudCredentials).Owner, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "owner" + " with NonExisting GuID: " + entity.Owner.ID));
      }
      if (entity.Stream == null || entity.Stream.ID == default(System.Guid))
        yield return new BrokenRule(entity, () => (null as CloudCredentials).Stream, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "stream"));
      if (entity.Stream != null)
      {
        // Follows the same pattern as the Owner check, using the stream repository.
        if (!(entity.Stream.ID == default(System.Guid) || _repositoryStream.ExistsByID(entity.Stream.ID)))
          yield return new BrokenRule(entity, () => (null as CloudCredentials).Stream, string.Format(QRS.repository_core_validation_templates_validator_invalid_value, "stream" + " with NonExisting GuID: " + entity.Stream.ID));
      }
    }

    /// <summary>
    /// Both repositories are needed only when an Owner or Stream with a non-empty ID is validated.
    /// </summary>
    public CloudCredentialsValidator(IModelRepository<User> repositoryUser, IModelRepository<Stream> repositoryStream)
    {
      _repositoryUser = repositoryUser;
      _repositoryStream = repositoryStream;
    }
  }
}
