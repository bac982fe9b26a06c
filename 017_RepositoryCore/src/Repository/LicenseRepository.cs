/*
 * Extends the generic model repository for License entities so that reads, adds, updates and
 * deletes each pass through license-specific steps. On reads, the five Set helpers fill in
 * computed fields (product, core count, and the expired, blacklisted and invalid flags), mostly
 * derived through the shared LEF parser. On adds and updates, each incoming item's Check string is
 * recomputed and FetchLefIfNeeded validates its LEF, throwing ValidationFailedException on any
 * failure; adds also refuse a product level already held by a stored license, then run root admin
 * setup. After persisting, each added, updated or deleted item gets a license data log entry and
 * an audit security entry, plus a 403 audit entry for every flag it trips.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.LEF;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Licensing;
using Repository.Core.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Repository.Core.Exceptions;
using Repository.Domain.Validation;
using Garvovex.Sense.Lef;

namespace Repository.Core.Repository
{
  internal class LicenseRepository : ModelRepository<License>, ILicenseRepository, IModelRepository<License>, IModelRepository
  {
    /// <summary>
    /// Used only in PreAddMany, where CreateRootAdmin runs once per add batch after every item has
    /// passed validation.
    /// </summary>
    private readonly IRootAdminSetup _rootAdminSetup;
    /// <summary>
    /// Shared parser behind LEF validation and most computed fields; FetchLefIfNeeded calls
    /// ParseLEF before the serial, expiry and product level checks that read from it.
    /// </summary>
    private readonly IQSLEFParser _qSLEFParser;
    /// <summary>
    /// Writes the audit security entries that accompany each LogManager license log entry.
    /// </summary>
    private readonly ILogMaster _logMaster;
    /// <summary>
    /// Same context handed to the base class; kept here so it can be passed as the ICallContext of
    /// audit entries.
    /// </summary>
    private readonly IUserContext _userContext;

    private bool DoSerialValidation { get; set; }

    /// <summary>
    /// Shared repository services go to the base constructor; only the license-specific
    /// dependencies are stored in fields.
    /// </summary>
    public LicenseRepository(ITypeResolver typeResolver, ITransactionRepository repository, ISecurityFilter securityFilter, ICollector<License> collector, IQSLogManager logManager, IRepositoryFactoryFacade repositoryFactory, IAssociatedRulesUtil associatedRulesUtil, IExpressionBuilder expressionBuilder, IUserContext userContext, IPrivileges privileges, ITransactionUtility transactionUtility, INodeConfig nodeInfo, IRootAdminSetup rootAdminSetup, IEntityValidator<License> validator, IQSLEFParser qSLEFParser, ILogMaster logMaster)
      : base(typeResolver, repository, securityFilter, collector, logManager, repositoryFactory, associatedRulesUtil, expressionBuilder, userContext, privileges, transactionUtility, nodeInfo, validator)
    {
      _rootAdminSetup = rootAdminSetup;
      _qSLEFParser = qSLEFParser;
      _logMaster = logMaster;
      DoSerialValidation = true;
      _userContext = userContext;
    }

    /// <summary>
    /// Only ever sets the flag to true, with the fixed reason "TIMELIMIT"; a null license is
    /// ignored.
    /// </summary>
    private void SetExpiry(License license)
    {
      if (license != null && LicenseExtensions.IsExpired(license, _qSLEFParser))
      {
        license.IsExpired = true;
        license.ExpiredReason = "TIMELIMIT";
      }
    }

    /// <summary>
    /// Blacklisting is decided without the LEF parser, unlike the expiry and invalid checks.
    /// </summary>
    private void SetBlacklisted(License license)
    {
      if (license != null && LicenseExtensions.IsBlacklisted(license))
      {
        license.IsBlacklisted = true;
      }
    }

    private void SetInvalid(License license)
    {
      if (license != null && LicenseExtensions.IsInvalid(license, _qSLEFParser))
      {
        license.IsInvalid = true;
      }
    }

    /// <summary>
    /// Overwrites Product on every call, so it always reflects the current LEF rather than any
    /// stored value.
    /// </summary>
    private void SetProduct(License license)
    {
      if (license != null)
      {
        license.Product = LicenseExtensions.Product(license, _qSLEFParser);
      }
    }

    private void SetNumberOfCores(License license)
    {
      if (license != null)
      {
        license.NumberOfCores = LicenseExtensions.NumberOfCores(license, _qSLEFParser);
      }
    }

    /// <summary>
    /// ToList materialises the base result so the computed fields are set on the very objects
    /// returned; product and cores are set before the three flags.
    /// </summary>
    protected override IEnumerable<License> ExecuteInnerGetAll(Expression expression, bool appendPrivileges, long privilegesFilter, bool setVirtualProperties, Func<IQueryable<License>, IQueryable<License>> queryModifier, params Expression<Func<License, object>>[] forceLoadReferenceProperties)
    {
      var licenseList = base.ExecuteInnerGetAll(expression, appendPrivileges, privilegesFilter, setVirtualProperties, queryModifier, forceLoadReferenceProperties).ToList();
      licenseList.ForEach(delegate(License x)
      {
        SetProduct(x);
        SetNumberOfCores(x);
        SetExpiry(x);
        SetBlacklisted(x);
        SetInvalid(x);
      });
      return licenseList;
    }

    /// <summary>
    /// Single-item reads get the same five steps as ExecuteInnerGetAll; a null item passes through
    /// unchanged.
    /// </summary>
    protected override License PostGet(License item)
    {
      SetProduct(item);
      SetNumberOfCores(item);
      SetExpiry(item);
      SetBlacklisted(item);
      SetInvalid(item);
      return item;
    }

    /// <summary>
    /// Each item is checked in turn: its Check string is recomputed, its LEF is validated, and then
    /// each product level the LEF grants is looked up among stored licenses. For example, if a
    /// stored license already covers level A and the new one grants A and B, the exception is
    /// thrown at A.
    /// </summary>
    protected override bool PreAddMany(ref List<License> items)
    {
      foreach (License license in items)
      {
        // Recomputing here makes Check match the current Serial, Organization and Name, whatever
        // value the caller supplied.
        license.Check = GarvovexYZX.CalculateSerialCheckString(license.Serial, license.Organization, license.Name);
        // Must run before GetProductLevels below, because the product levels are read from the LEF
        // that this call fetches and checks.
        FetchLefIfNeeded(license);
        foreach (LicenseProductLevel level in license.GetProductLevels(_qSLEFParser))
        {
          if (GetCurrentLicense(level) != null)
            throw new ValidationFailedException((IBrokenRule) new BrokenRule((ISchemaPathObject) license, QRS.repository_core_repository_licenserepository_only_one_license));
        }
      }
      // Reached only when no item threw; it still runs for an empty list.
      _rootAdminSetup.CreateRootAdmin();
      return true;
    }

    /// <summary>
    /// Product and cores are set first so that LogLicenseProperties and the audit text show them.
    /// Each flag is then computed and, if set, produces its own Fatal license log entry and a 403
    /// audit entry, on top of the success entry already written.
    /// </summary>
    protected override IEnumerable<License> PostAddMany(IEnumerable<Guid> ids, IEnumerable<License> items, bool appendPrivileges, long privilegesFilter)
    {
      foreach (License license in items)
      {
        License license1 = license;
        SetProduct(license1);
        SetNumberOfCores(license1);
        LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(license1.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, UserContext.CurrentRealUser(), UserContext.ProxySession), "License Added, " + LogLicenseProperties(license1), (Exception) null);
        _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, string.Empty, license1.ID.ToString(), license1.Name, "/qrs/licenseadd", UseCase.CreateLicense, 0, "Success", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' added for organisation '{1}', {2}, OperationType: '{3}' added", new object[4]{ license1.Name, license1.Organization, LogLicenseProperties(license1), "Add" }), (Exception) null, false, QSLogLevel.Warning);
        SetExpiry(license1);
        if (license1.IsExpired)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(license1.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License expired, Reason: {0}", new object[1]{ license1.ExpiredReason }), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, license1.ID.ToString(), license1.Name, "/qrs/licenseadd", UseCase.CreateLicense, 403, "License expired", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' expired, Reason: '{1}', Product: '{2}', OperationType: '{3}'", new object[4]{ license1.Name, license1.ExpiredReason, license1.Product, "Add" }), (Exception) null, true, QSLogLevel.Warning);
        }
        SetBlacklisted(license1);
        if (license1.IsBlacklisted)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(license1.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Blacklisted", new object[0]), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, license1.ID.ToString(), license1.Name, "/qrs/licenseadd", UseCase.CreateLicense, 403, "License Blacklisted", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' belonging to organisation '{1}' is blacklisted. Product: '{2}', OperationType: '{3}'", new object[4]{ license1.Name, license1.Organization, license1.Product, "Add" }), (Exception) null, true, QSLogLevel.Warning);
        }
        SetInvalid(license1);
        if (license1.IsInvalid)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(license1.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Add, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Invalid", new object[0]), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, license1.ID.ToString(), license1.Name, "/qrs/licenseadd", UseCase.CreateLicense, 403, "License Invalid", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' is invalid, OperationType: '{1}'", new object[2]{ license1.Name, "Add" }), (Exception) null, true, QSLogLevel.Warning);
        }
      }
      // The base result, not the locally enriched items, is what callers receive.
      return base.PostAddMany(ids, items, appendPrivileges, privilegesFilter);
    }

    /// <summary>
    /// Incoming items get their Check recomputed and their LEF validated. The items returned by the
    /// base update are then enriched and logged the same way PostAddMany does it, with
    /// UpdateLicense as the use case and the update route.
    /// </summary>
    protected override IEnumerable<License> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<License>> itemPairs)
    {
      var licenseList = new List<License>();
      foreach (var pair in itemPairs)
      {
        var license = pair.Item;
        license.Check = GarvovexYZX.CalculateSerialCheckString(license.Serial, license.Organization, license.Name);
        FetchLefIfNeeded(license);
        licenseList = base.ExecuteUpdateMany(itemPairs).ToList();
      }
      foreach (var item in licenseList)
      {
        SetProduct(item);
        SetNumberOfCores(item);
        // The stored copy is found by ID among the pairs so that the token counts before and after
        // the update can be compared.
        License persistedLicense = itemPairs.Select(pair => pair.PersistedItem).FirstOrDefault(pi => pi.ID == item.ID);
        // The new count is included only when TotalTokens changed: 10 to 12 logs "License Updated,
        // Count: 12", and an unchanged count logs "License Updated".
        LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(item.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update, UserContext.CurrentRealUser(), UserContext.ProxySession), item.TotalTokens() != persistedLicense.TotalTokens() ? string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Updated, Count: {0}", (object) item.TotalTokens()) : string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Updated", new object[0]), (Exception) null);
        _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, item.ID.ToString(), item.Name, "/qrs/licenseupdate", UseCase.UpdateLicense, 0, "Success", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' updated, {1}, OperationType: '{2}'", new object[3]{ item.Name, LogLicenseProperties(item), "Update" }), (Exception) null, false, QSLogLevel.Warning);
        SetExpiry(item);
        if (item.IsExpired)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(item.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License expired, Reason: {0}", new object[1]{ item.ExpiredReason }), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, item.ID.ToString(), item.Name, "/qrs/licenseupdate", UseCase.UpdateLicense, 403, "License expired", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' expired for organisation: '{1}', Product: '{2}', Reason '{3}', OperationType: '{4}'", new object[5]{ item.Name, item.Organization, item.Product, item.ExpiredReason, "Update" }), (Exception) null, true, QSLogLevel.Warning);
        }
        SetBlacklisted(item);
        if (item.IsBlacklisted)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(item.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Blacklisted", new object[0]), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, item.ID.ToString(), item.Name, "/qrs/licenseupdate", UseCase.UpdateLicense, 403, "License Blacklisted", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' blacklisted for organisation: '{1}'. Product: '{2}', OperationType: '{3}'", new object[4]{ item.Name, item.Organization, item.Product, "Update" }), (Exception) null, true, QSLogLevel.Warning);
        }
        SetInvalid(item);
        if (item.IsInvalid)
        {
          LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(item.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Update, UserContext.CurrentRealUser(), UserContext.ProxySession), string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License Invalid", new object[0]), (Exception) null);
          _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, item.ID.ToString(), item.Name, "/qrs/licenseupdate", UseCase.UpdateLicense, 403, "License Invalid", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with name '{0}' is invalid', OperationType: '{1}'", new object[2]{ item.Name, "Update" }), (Exception) null, true, QSLogLevel.Warning);
        }
      }
      return licenseList;
    }

    /// <summary>
    /// A LEF is fetched only when the stored one is null, empty or whitespace. Four checks then
    /// follow in order, each with its own broken-rule message: the LEF must parse, the serial must
    /// match it, it must not be expired, and it must grant at least one product level.
    /// </summary>
    private void FetchLefIfNeeded(License license)
    {
      if (string.IsNullOrWhiteSpace(license.Lef))
        license.Lef = license.GetLEFFromNet(_qSLEFParser);
      if (!_qSLEFParser.ParseLEF(license.Lef))
        throw new ValidationFailedException((IBrokenRule) new BrokenRule((ISchemaPathObject) license, QRS.repository_core_repository_licenserepository_invalid_lef));
      if (!_qSLEFParser.IsSerialOk(license.Serial))
        throw new ValidationFailedException((IBrokenRule) new BrokenRule((ISchemaPathObject) license, QRS.repository_core_repository_licenserepository_lef_serial_mismatch));
      if (LicenseExtensions.IsExpired(license, _qSLEFParser))
        throw new ValidationFailedException((IBrokenRule) new BrokenRule((ISchemaPathObject) license, QRS.repository_core_repository_licenserepository_license_expired));
      if (license.GetProductLevels(_qSLEFParser).Count == 0)
        throw new ValidationFailedException((IBrokenRule) new BrokenRule((ISchemaPathObject) license, QRS.repository_core_repository_licenserepository_invalid_productlevel));
    }

    /// <summary>
    /// Loads every license without appending privileges, using uint.MaxValue as the filter. The
    /// product level match is applied in memory, and the first match is returned, or null when none
    /// matches.
    /// </summary>
    public License GetCurrentLicense(LicenseProductLevel level)
    {
      return GetAll((Expression) null, false, uint.MaxValue, new Expression<Func<License, object>>[0]).Where(license => license.IsProductLevel(_qSLEFParser, level)).FirstOrDefault();
    }

    /// <summary>
    /// The base delete runs first. Logging follows per item, and the audit entry passes null for
    /// the name, so the ID in the message identifies the license.
    /// </summary>
    protected override void ExecuteDeleteMany(IEnumerable<License> items)
    {
      base.ExecuteDeleteMany(items);
      foreach (License license in items)
      {
        LogManager.LogLicenseData(GetType(), QSLogLevel.Fatal, new LicenseLogData(license.ID, AccessTypeEnum.ReadWrite, LicenseLogData.OperationType.Delete, UserContext.CurrentRealUser(), UserContext.ProxySession), "License Deleted, " + LogLicenseProperties(license), (Exception) null);
        _logMaster.AddAuditSecurityLogging(LogManager, GetType(), (ICallContext) _userContext, SecurityClass.Admin, (string) null, license.ID.ToString(), (string) null, "/qrs/licensedelete", UseCase.DeleteLicense, 0, "Success", string.Format((IFormatProvider) CultureInfo.InvariantCulture, "License with id '{0}' was deleted, {1}, OperationType: '{2}'", new object[3]{ license.ID, LogLicenseProperties(license), "Delete" }), (Exception) null, false, QSLogLevel.Warning);
      }
    }

    /// <summary>
    /// Uses InvariantCulture and yields text such as "Product: 'X', Count: '5', PlatformNoOfCores:
    /// '4'". Being static, it passes null rather than the parser field to NumberOfCores.
    /// </summary>
    private static string LogLicenseProperties(License item)
    {
      return string.Format((IFormatProvider) CultureInfo.InvariantCulture, "Product: '{0}', Count: '{1}', PlatformNoOfCores: '{2}'", new object[3]{ item.Product, item.TotalTokens(), LicenseExtensions.NumberOfCores(item, null) });
    }
  }
}
