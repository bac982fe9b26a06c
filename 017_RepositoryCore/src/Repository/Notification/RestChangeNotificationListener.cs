/*
 * Represents a change-notification registration whose changes are delivered by posting them to a
 * callback URL. The constructor fills the registration fields inherited from the base class, gives
 * the listener a fresh Handle and parses the callback string into Uri. The filter expression is
 * compiled on first use and then cached. Equals decides whether two registrations describe the
 * same subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Garvovex.Sense.Common.Communication.REST.Client;
using Repository.Core.Expressions;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public class RestChangeNotificationListener : RestChangeNotificationRegistration, IRestChangeNotificationListener
    {
        private readonly IQSLog _log;
        private readonly IBaseRESTClientFactory _restClientFactory;

        public Expression FilterExpression { get; } // Used for registration persistance and equality checks.
        public Guid IdFromFilter { get; } // Used for registration persistance and equality checks.
        public Guid RelatedAppIdFromFilter { get; } // Used for registration persistance and equality checks.
        public Uri Uri { get; }

        private Delegate CompiledFilter { get; set; }

        public string RegistrationDoneMessage => Format.AsInvariant($"Registration done for url {Uri} and type {TypeName}");

        public RestChangeNotificationListener(IQSLogManager logManager, IBaseRESTClientFactory restClientFactory, 
            Guid clientId, string typeName, Guid id, string filter, Expression filterExpression, ChangeType changeType, 
            string propertyName, Guid idFromFilter, Guid relatedAppIdFromFilter, string uri)
        {
            ClientId = clientId;
            TypeName = typeName;
            Id = id;
            Filter = filter;
            FilterExpression = filterExpression;
            ChangeType = changeType;
            PropertyName = propertyName;
            IdFromFilter = idFromFilter;
            RelatedAppIdFromFilter = relatedAppIdFromFilter;
            CallbackUri = uri;

            // Handle is new on every construction, so it differs even between listeners that
            // compare equal.
            Handle = Guid.NewGuid();

            CompiledFilter = null; // Can only be set after internal processing, through GetCompiledFilter.
            // new Uri throws for a null or malformed string, so a bad callback address fails
            // construction here rather than at post time.
            Uri = new Uri(uri);
            StartTime = DateTime.UtcNow;

            _log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.Repository, GetType());

            _restClientFactory = restClientFactory;
        }

        public void OnChangeNotification(List<ExternalChangeInfo> changes)       
        {
            try
            {
                // The post goes to the callback Uri itself, with an empty relative path and the
                // change list as the body. Both result callbacks ignore their input, and any
                // exception thrown while creating the client or starting the post is caught and
                // dropped, so the caller sees no delivery outcome.
                _restClientFactory.Create(Uri)
                    .PostAsync(String.Empty, changes, 
                        (string result) => { },
                        (Exception ex) => { });
            }
            catch { }
        }

        public bool RegistrationValidation()
        {
            if (Uri != null)
            {
                return true;
            }

            _log.Error("Uri cannot be null");
            return false;
        }

        public Func<T, bool> GetCompiledFilter<T>()
        {
            // Only the short type name is compared, ignoring case, so a T from another namespace
            // with the same name also passes.
            if(!typeof(T).Name.Equals(TypeName, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Specified generic type argument does not match the entity type name that this listener represents");

            // The first call compiles and caches the delegate, and later calls return that cached
            // delegate cast to Func<T, bool>.
            if (CompiledFilter == null)
            {
                CompiledFilter = ExpressionBuilder.CompileAsLambda<T, bool>(FilterExpression);
            }
            return (Func<T, bool>)CompiledFilter;
        }

        public bool Equals(IChangeNotificationListener other)
        {
            // Two registrations match only when both are this concrete type with the same Id.
            // Filters are compared by their expression text, and Handle, ClientId and StartTime
            // are not compared.
            if (other is RestChangeNotificationListener otherListener && otherListener.Id == Id)
            {
                return otherListener.FilterExpression?.ToString() == FilterExpression?.ToString() &&
                       otherListener.ChangeType == ChangeType &&
                       otherListener.PropertyName == PropertyName &&
                       otherListener.IdFromFilter == IdFromFilter &&
                       otherListener.RelatedAppIdFromFilter == RelatedAppIdFromFilter &&
                       otherListener.Uri == Uri;
            }
            return false;
        }

        //Interface implementations
        Guid ICallbackChangeNotificationListener.ClientId => base.ClientId;
        /// <summary>
        /// These explicit implementations return the values stored on the base registration class.
        /// </summary>
        DateTime ICallbackChangeNotificationListener.StartTime => base.StartTime;
        string IChangeNotificationListener.TypeName => base.TypeName;
        Guid IChangeNotificationListener.Id => base.Id;
        Guid IChangeNotificationListener.Handle => base.Handle;
        ChangeType IChangeNotificationListener.ChangeType => base.ChangeType;
        string IChangeNotificationListener.PropertyName => base.PropertyName;
    }
}
