/*
 * Manages the terms acceptance record for product level Sn with SnAddendum1, together with the
 * DataCollection flag in the service cluster settings. The record is found by that level pair.
 * Adding or updating it, and removing it together with opting out, each run through the
 * transaction utility. The flag is changed under elevated privileges on the first service cluster
 * only.
 */
namespace Repository.Core.DataCollection
{
  using System;
  using System.Linq;
  using global::Repository.Core.Repository.Common;
  using global::Repository.Core.Security;
  using global::Repository.Domain.Model;
  using global::Repository.Domain.Repository.Common;

  public class DataCollectionSupport : IDataCollectionSupport
  {
    private readonly IPrivileges _privileges;
    private readonly IModelRepository<ServiceCluster> _serviceClusterRepository;
    private readonly IModelRepository<TermsAcceptance> _termsAcceptanceRepository;
    private readonly ITransactionUtility _transactionUtility;

    public DataCollectionSupport(IModelRepository<ServiceCluster> serviceClusterRepository, IModelRepository<TermsAcceptance> termsAcceptanceRepository, ITransactionUtility transactionUtility, IPrivileges privileges)
    {
      _serviceClusterRepository = serviceClusterRepository;
      _termsAcceptanceRepository = termsAcceptanceRepository;
      _transactionUtility = transactionUtility;
      _privileges = privileges;
    }

    /// <summary>
    /// Creates and adds the record when none is found; otherwise it replaces the user and updates
    /// the record. Both paths pass appendPrivileges on to the repository.
    /// </summary>
    public TermsAcceptance AddUpdateTermsAcceptance(User user = null, bool appendPrivileges = false)
    {
      // Assigned inside the transaction lambda and read after RunInTransaction returns.
      TermsAcceptance terms = null;
      _transactionUtility.RunInTransaction(() =>
      {
        terms = GetTermsAcceptance(appendPrivileges);
        if (terms == null)
        {
          terms = new TermsAcceptance();
          _termsAcceptanceRepository.Identify(terms);
          terms.ProductLevel = LicenseProductLevel.Sn;
          terms.AddendumLevel = LicenseAddendumLevel.SnAddendum1;
          terms.User = user;
          terms = _termsAcceptanceRepository.Add(terms, appendPrivileges);
        }
        else
        {
          terms.User = user;
          terms = _termsAcceptanceRepository.Update(terms, appendPrivileges);
        }
        // The derived fields are filled from the entity returned by Add or Update, so AcceptTime
        // takes that entity's modified date.
        terms.UserName = terms.User?.UserId;
        terms.AcceptTime = terms.ModifiedDate;
      });
      return terms;
    }

    public void RemoveTermsAcceptanceAndOptOut()
    {
      _transactionUtility.RunInTransaction(() =>
      {
        // The record is deleted, if found, and the flag is cleared inside the same outer
        // RunInTransaction call. OptOut opens its own transaction call within it.
        var terms = GetTermsAcceptance();
        if (terms != null)
        {
          _termsAcceptanceRepository.Delete(terms.ID);
        }
        OptOut();
      });
    }

    public TermsAcceptance GetTermsAcceptance(bool appendPrivileges = false)
    {
      var terms = _termsAcceptanceRepository.GetOrDefault(x => x.ProductLevel == LicenseProductLevel.Sn && x.AddendumLevel == LicenseAddendumLevel.SnAddendum1, appendPrivileges);
      if (terms != null)
      {
        terms.UserName = terms.User?.UserId;
        terms.AcceptTime = terms.ModifiedDate;
      }
      return terms;
    }

    public void OptIn()
    {
      AlterDataCollectionSetting(true);
    }

    private void OptOut()
    {
      AlterDataCollectionSetting(false);
    }

    /// <summary>
    /// Throws a plain Exception when there is no cluster or no settings, and that exception reaches
    /// the caller. The privilege elevation is disposed once the transaction call returns.
    /// </summary>
    private void AlterDataCollectionSetting(bool value)
    {
      using (_privileges.ElevatePrivileges())
      {
        _transactionUtility.RunInTransaction(() =>
        {
          var cluster = _serviceClusterRepository.GetAll().FirstOrDefault();
          if (cluster?.Settings == null)
          {
            throw new Exception("ServiceCluster setting is broken");
          }
          // The update is skipped when the flag already has the value, so a repeated opt-in writes
          // nothing.
          if (cluster.Settings.DataCollection != value)
          {
            cluster.Settings.DataCollection = value;
            _serviceClusterRepository.Update(cluster);
          }
        });
      }
    }
  }
}
