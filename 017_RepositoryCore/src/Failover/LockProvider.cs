/*
 * Stores locks as Lock entities in the repository, each tagged with a LockTypeEnum value and the
 * host that holds it. TryTake creates a lock for this host unless another host holds a live one,
 * and clears an expired lock through TryRelease first. TryRelease deletes the first lock of a
 * type, whichever host holds it. Both always hand back a non-null Lock through their out
 * parameter, using a placeholder when none was read.
 */
using System;
using System.Globalization;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System.Linq;
using Repository.Core.Exceptions;
using Repository.Core.Repository.Common;

namespace Repository.Core.Failover {
  public class LockProvider : Loggable, ILockProvider {
    private readonly IWorkScope _workScope;
    private readonly ISystemInformation _systemInformation;
    
    public LockProvider(IQSLogManager logManager, IWorkScope workScope, ISystemInformation systemInformation) : base(Facility.Cluster, logManager) {
      _workScope = workScope;
      _systemInformation = systemInformation;
    }
    
    public bool TryTake(LockTypeEnum lockType, out Lock lockItem) {
      // A duration of -1 keeps the Lock default, because CreateLock only sets Duration when the
      // value is above -1.
      return TryTake(lockType, -1, out lockItem);
    }

    public bool TryTake(LockTypeEnum lockType, int duration, out Lock lockItem) {
      Lock existingLock;
      Lock returnedLock = null;
      try {
        return _workScope.Work((ISecurityAwareRepository repo, ITransactionUtility transactionUtility) => {
          try {
            existingLock = repo.GetAllWithoutSecurity<Lock>(l => l.LockType == lockType).FirstOrDefault();
            if (existingLock != null) {
              returnedLock = existingLock;
              // Allow user to retake their own lock
              if (existingLock.Hostname == _systemInformation.HostName) { return true; }
              
              // Check existing lock duration and release if unlimited or timed out
              if (existingLock.Duration < 0) { existingLock.Duration = new Lock().Duration; }
              // A duration of 0 never expires. Otherwise the lock is live while CreatedDate plus
              // Duration is later than UtcNow. For example, a 60-second lock created at 10:00:00
              // returns false at 10:00:30; at 10:01:05 it is released and a new lock is created.
              if (existingLock.Duration == 0 || existingLock.CreatedDate.AddSeconds(existingLock.Duration) > DateTime.UtcNow) { return false; }
              Lock timedOutLock;
              if (!TryRelease(lockType, out timedOutLock)) {
                Log.Error(string.Format(CultureInfo.InvariantCulture, "Failed to release timed out lock for {0} held by {1}. Needs to be removed manually or failover will not work!", lockType, timedOutLock.Hostname));
                return false;
              }
              Log.Info(string.Format(CultureInfo.InvariantCulture, "Released lock held by {0} due to timeout (lock is held for max {1} seconds)", timedOutLock.Hostname, timedOutLock.Duration));
            }
            
            Lock lockToAdd = CreateLock(lockType, _systemInformation.HostName, duration);
            lockToAdd.Identify();
            transactionUtility.RunInSeparateTransaction(() => {
              returnedLock = repo.AddWithoutSecurity(lockToAdd);
            });
          } catch (EntityNotFoundException) {
            return false;
          } catch (Exception e) {
            // After an unexpected error, the current lock is re-read if none was captured, so the
            // caller can see the holder; if that read fails too, the placeholder is used.
            if (returnedLock == null) {
              try { returnedLock = repo.GetAllWithoutSecurity<Lock>(l => l.LockType == lockType).FirstOrDefault(); } catch (Exception) { returnedLock = null; }
            }
            Log.Error(string.Format(CultureInfo.InvariantCulture, "Unable to get {0} lock. Unexpected exception", lockType), e);
            return false;
          }
          return true;
        });
      } finally {
        // Runs even when Work throws, so lockItem is never null; the placeholder's Hostname is
        // "N/A".
        if (returnedLock == null) {
          returnedLock = DummyLock();
        }
        lockItem = returnedLock;
      }
    }

    public bool TryRelease(LockTypeEnum lockType, out Lock releasedLock) {
      Lock localReleasedLock = null;
      try {
        return _workScope.Work((ISecurityAwareRepository repo, ITransactionUtility transactionUtility) => {
          try {
            localReleasedLock = repo.GetAllWithoutSecurity<Lock>(l => l.LockType == lockType).FirstOrDefault();
            if (localReleasedLock == null) {
              // No lock of this type counts as already released.
              return true;
            }
            transactionUtility.RunInSeparateTransaction(() => {
              repo.DeleteWithoutSecurity<Lock>(localReleasedLock.ID);
            });
            return true;
          } catch (EntityNotFoundException) {
            // A lock removed by someone else between the read and the delete also counts as
            // released.
            return true;
          } catch (Exception e) {
            Log.Error(string.Format(CultureInfo.InvariantCulture, "Release failover lock failed due to unexpected exception"), e);
            return false;
          }
        });
      } finally {
        if (localReleasedLock == null) {
          localReleasedLock = DummyLock();
        }
        releasedLock = localReleasedLock;
      }
    }

    private static Lock CreateLock(LockTypeEnum lockType, string hostName, int duration) {
      Lock lockToCreate = new Lock {
        ID = Guid.NewGuid(),
        Hostname = hostName,
        LockType = lockType
      };
      // Any value of -1 or lower leaves Duration at the Lock default.
      if (duration > -1) {
        lockToCreate.Duration = duration;
      }
      return lockToCreate;
    }

    private static Lock DummyLock(string hostname = "N/A") {
      return new Lock {Hostname = hostname};
    }
  }
}
