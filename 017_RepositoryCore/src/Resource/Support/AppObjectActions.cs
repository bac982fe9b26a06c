/*
 * Sets the published, publish-time and approved state of app objects and saves it through the
 * object repository. The single-object methods wrap the batch methods and return the first result.
 * Publishing and unpublishing take one of two paths. When the user context carries the PublishApp
 * or UnpublishApp action flag, a fixed set of property changes goes to UpdateMany without stream
 * checks or an allowance scope. Otherwise each object is changed in memory and saved inside the
 * matching security allowance with security disabled. Approve and unapprove always use the second
 * path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using EntityFramework.Extensions;

using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.Logging;

using Repository.Core.Exceptions;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;
using Repository.Core.Validation;

namespace Repository.Core.Resource.Support
{
    public class AppObjectActions : IAppObjectActions
    {
        private readonly IPrivileges _privileges;
        private readonly ISecurityAllowance _securityAllowance;
        private readonly IUserContext _userContext;
        private readonly IModelRepository<AppObject> _appObjectRepository;
        private readonly ILogMaster _logMaster;
        private readonly IQSLogManager _logManager;

        public AppObjectActions(
            IPrivileges privileges,
            ISecurityAllowance securityAllowance,
            IUserContext userContext,
            IModelRepository<AppObject> appObjectRepository,
            ILogMaster logMaster,
            IQSLogManager logManager)
        {
            _privileges = privileges;
            _securityAllowance = securityAllowance;
            _userContext = userContext;
            _appObjectRepository = appObjectRepository;
            _logMaster = logMaster;
            _logManager = logManager;
        }

        public AppObject Publish(AppObject appObject, bool approve = false)
        {
            var appObjects = PublishMany(new[] { appObject }, approve);
            // The audit name falls back to the object type when Name is empty. The message reads
            // the stream from the passed-in object's app, not from the returned object.
            var objectname = !string.IsNullOrEmpty(appObject.Name) ? appObject.Name : appObject.ObjectType;
            _logMaster.AddAuditActivityLogging(_logManager, this.GetType(), _userContext, appObject.ID.ToString(), objectname,"/qrs/publishappobject", UseCase.PublishAppObject, 0, "Success", String.Format(CultureInfo.InvariantCulture, "Object of type '{0}' was published in stream with id '{1}' by '{2}'", appObject.ObjectType, appObject.App.Stream.ID, _userContext.CurrentRealUser().UserName()), null);
            // Null when UpdateMany returns no objects.
            return appObjects.FirstOrDefault();
        }

        public IEnumerable<AppObject> PublishMany(IEnumerable<AppObject> appObjects, bool approve = false)
        {
            // Materializes the input once, so the loop and the save operate on the same instances;
            // an existing list is reused as is.
            var appObjectsList = appObjects as IList<AppObject> ?? appObjects.ToList();

            // One timestamp is shared by every object in the batch.
            var timeOfPublish = DateTime.UtcNow;

            // Flag path: the objects' apps are not checked for a stream, the in-memory objects are
            // not modified here, and no allowance is opened. The repository applies the listed
            // property changes itself.
            if (_userContext.UserActions.IsAnySet(UserActions.PublishApp))
            {
                var changes = new List<PropertyChange>
                {
                    new PropertyChange(PropertyInfoCache.AppObjectPublishedProperty(), true),
                    new PropertyChange(PropertyInfoCache.AppObjectPublishTimeProperty(), timeOfPublish),
                    new PropertyChange(PropertyInfoCache.AppObjectApprovedProperty(), approve)
                };
                return _appObjectRepository.UpdateMany(appObjectsList, changes);
            }

            foreach (var appObject in appObjectsList)
            {
                // Each object's app must have a stream with a non-empty ID. The first failure
                // throws before anything is saved, but objects earlier in the list are already
                // modified in memory.
                if (appObject.App.Stream == null || appObject.App.Stream.ID == Guid.Empty)
                    throw new ValidationFailedException(
                        new[]
                        {
                            new BrokenRule(appObject,() => QRS.repository_core_repository_appobjectrepository_update_publish_app_not_published)
                        });

                appObject.Published = true;
                appObject.PublishTime = timeOfPublish;
                appObject.Approved = approve;
            }
            // The allowance is opened before security is disabled, and both are disposed in
            // reverse order once UpdateMany returns.
            using (_securityAllowance.PublishAppObjects(appObjectsList))
            using (_privileges.DisableSecurity())
                return _appObjectRepository.UpdateMany(appObjectsList);
        }

        public AppObject Unpublish(AppObject appObject)
        {
            var appObjects = UnpublishMany(new[] {appObject});
            return appObjects.FirstOrDefault();
        }

        public IEnumerable<AppObject> UnpublishMany(IEnumerable<AppObject> appObjects)
        {
            var appObjectsList = appObjects as IList<AppObject> ?? appObjects.ToList();

            // Flag path for unpublishing, mirroring PublishMany: it resets the time to SQLMinValue
            // and the approval to false.
            if (_userContext.UserActions.IsAnySet(UserActions.UnpublishApp))
            {
                var changes = new List<PropertyChange>
                {
                    new PropertyChange(PropertyInfoCache.AppObjectPublishedProperty(), false),
                    new PropertyChange(PropertyInfoCache.AppObjectPublishTimeProperty(), DateTimeUtilities.SQLMinValue),
                    new PropertyChange(PropertyInfoCache.AppObjectApprovedProperty(), false)
                };

                return _appObjectRepository.UpdateMany(appObjectsList, changes);
            }

            // No check that an object was published; every object in the list is reset.
            foreach (var appObject in appObjectsList)
            {
                appObject.Published = false;
                appObject.PublishTime = DateTimeUtilities.SQLMinValue;
                appObject.Approved = false;
            }

            using (_securityAllowance.UnpublishAppObjects(appObjectsList))
            using (_privileges.DisableSecurity())
                return _appObjectRepository.UpdateMany(appObjectsList);
        }

        public AppObject Approve(AppObject appObject)
        {
            var appObjects = ApproveMany(new[] {appObject});
            return appObjects.FirstOrDefault();
        }

        /// <summary>
        /// Only the approval flag changes; nothing here checks whether the object is published.
        /// </summary>
        public IEnumerable<AppObject> ApproveMany(IEnumerable<AppObject> appObjects)
        {
            var appObjectsList = appObjects as IList<AppObject> ?? appObjects.ToList();

            foreach (var appObject in appObjectsList)
            {
                appObject.Approved = true;
            }

            using (_securityAllowance.ApproveAppObjects(appObjectsList))
            using (_privileges.DisableSecurity())
                return _appObjectRepository.UpdateMany(appObjectsList);
        }

        public AppObject Unapprove(AppObject appObject)
        {
            var appObjects = UnapproveMany(new[] {appObject});
            return appObjects.FirstOrDefault();
        }

        /// <summary>
        /// Clears approval and leaves the published state and time untouched.
        /// </summary>
        public IEnumerable<AppObject> UnapproveMany(IEnumerable<AppObject> appObjects)
        {
            var appObjectsList = appObjects as IList<AppObject> ?? appObjects.ToList();

            foreach (var appObject in appObjectsList)
            {
                appObject.Approved = false;
            }

            using (_securityAllowance.UnapproveAppObjects(appObjectsList))
            using (_privileges.DisableSecurity())
                return _appObjectRepository.UpdateMany(appObjectsList);
        }
    }
}
