/*
 * Represents a change-notification registration tied to a web socket session, which delivers
 * changes by raising the ChangeNotification event to its subscribers. Like the REST listener, it
 * keeps the inherited registration fields, a fresh Handle and a lazily compiled, cached filter
 * delegate. A registration here is valid only with a non-empty SessionId, and equality compares
 * SessionId where the REST listener compares Uri. RegistrationDoneMessage builds a readable
 * summary of what was registered, and ChangeNotificationEventArgs carries the change list to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
    public class WebSocketChangeNotificationListener : WebSocketChangeNotificationRegistration, IWebSocketChangeNotificationListener
    {
        private readonly IQSLog _log;
        public event EventHandler<ChangeNotificationEventArgs> ChangeNotification;

        public Expression FilterExpression { get; } // Used for registration persistance.
        public Guid IdFromFilter { get; } // Used for registration persistance.
        public Guid RelatedAppIdFromFilter { get; } // Used for registration persistance.

        private Delegate CompiledFilter { get; set; }

        public WebSocketChangeNotificationListener(IQSLogManager logManager, Guid clientId, string typeName, Guid id, string filter, Expression filterExpression,
            ChangeType changeType, string propertyName, Guid idFromFilter, Guid relatedAppIdFromFilter, Guid sessionId)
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
            SessionId = sessionId;

            CompiledFilter = null; // Can only be set after internal processing, through GetCompiledFilter.

            Handle = Guid.NewGuid();
            StartTime = DateTime.UtcNow;
            _log = logManager.GetLogger(Garvovex.Sense.Logging.Facility.Repository, GetType());
        }

        /// <summary>
        /// The same list instance that was passed in is handed to subscribers inside the event
        /// args.
        /// </summary>
        public void OnChangeNotification(List<ExternalChangeInfo> changes) => RaiseChangeNotificationEvent(new ChangeNotificationEventArgs(changes));

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Suggestion considered. Suggestion rejected.")]
        protected virtual void RaiseChangeNotificationEvent(ChangeNotificationEventArgs e) => ChangeNotification.SafeInvoke(this, e);

        public bool RegistrationValidation()
        {
            // Guid.Empty means no session was supplied, so the registration is rejected.
            if (SessionId != Guid.Empty)
            {
                return true;
            }

            // The log gets the ToHashedGuid form of the session id rather than the raw value.
            _log.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "SessionId {0} is invalid", SessionId.ToString().ToHashedGuid()));
            return false;
        }

        public Func<T, bool> GetCompiledFilter<T>()
        {
            // As in the REST listener, only the short type name is checked, ignoring case.
            if (!typeof(T).Name.Equals(TypeName, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Specified generic type argument does not match the entity type name that this listener represents");

            // The delegate is compiled once per instance, and the cached delegate is reused on
            // every later call.
            if (CompiledFilter == null)
            {
                CompiledFilter = ExpressionBuilder.CompileAsLambda<T, bool>(FilterExpression);
            }
            return (Func<T, bool>)CompiledFilter;

        }


        public bool Equals(IChangeNotificationListener other)
        {
            // Matches any IWebSocketChangeNotificationListener with the same Id, not only this
            // class. Filter text, change type, property name, both filter-derived IDs and
            // SessionId must all agree, while Handle, ClientId and StartTime are ignored.
            if (other is IWebSocketChangeNotificationListener otherListener && otherListener.Id == Id)
            {
                return otherListener.FilterExpression?.ToString() == FilterExpression?.ToString() &&
                       otherListener.ChangeType == ChangeType &&
                       otherListener.PropertyName == PropertyName &&
                       otherListener.IdFromFilter == IdFromFilter &&
                       otherListener.RelatedAppIdFromFilter == RelatedAppIdFromFilter &&
                       otherListener.SessionId == SessionId;
            }
            return false;
        }

        /// <summary>
        /// Example: TypeName Order, empty Id, ChangeType Add and PropertyName Name give
        /// "Registration done for type Order ,ChangeType Add ,PropertyName Name". With ChangeType
        /// Undefined, the middle part reads " for all ChangeTypes" instead.
        /// </summary>
        public string RegistrationDoneMessage
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "Registration done for type {0}", TypeName);
                // An empty Id leaves the Id part out of the message.
                if (Id != Guid.Empty)
                {
                    stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " ,Id {0}", Id);
                }
                switch (ChangeType)
                {
                    case ChangeType.Undefined:
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " for all ChangeTypes");
                        break;
                    default:
                        stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " ,ChangeType {0}", ChangeType);
                        break;
                }
                if (!string.IsNullOrEmpty(PropertyName))
                {
                    stringBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " ,PropertyName {0}", PropertyName);
                }
                return stringBuilder.ToString();
            }
        }

        //Interface implementations
        Guid IWebSocketChangeNotificationListener.SessionId => base.SessionId;
        /// <summary>
        /// These explicit interface members forward to the values stored on the base registration
        /// class.
        /// </summary>
        Guid ICallbackChangeNotificationListener.ClientId => base.ClientId;
        DateTime ICallbackChangeNotificationListener.StartTime => base.StartTime;
        string IChangeNotificationListener.TypeName => base.TypeName;
        Guid IChangeNotificationListener.Id => base.Id;
        Guid IChangeNotificationListener.Handle => base.Handle;
        ChangeType IChangeNotificationListener.ChangeType => base.ChangeType;
        string IChangeNotificationListener.PropertyName => base.PropertyName;
    }

    /// <summary>
    /// Event payload holding the list of changes; Changes can only be set through the constructor.
    /// </summary>
    public class ChangeNotificationEventArgs : EventArgs
    {
        public List<ExternalChangeInfo> Changes { get; private set; }

        public ChangeNotificationEventArgs(List<ExternalChangeInfo> changes)
        {
            Changes = changes;
        }
    }
}
