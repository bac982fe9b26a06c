using System;

namespace Repository.Core.Repository.Notification
{
    /// <summary>
    /// Event arguments that represent changed entities.
    /// </summary>
    public class EntityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only code in this assembly can raise the event; subscribers read the change but cannot
        /// replace it.
        /// </summary>
        internal EntityChangedEventArgs(ChangeInfo changeInfo)
        {
            ChangeInfo = changeInfo;
        }

        /// <summary>
        /// Gets the entity change information.
        /// </summary>
        /// <value>Entity change information</value>
        public ChangeInfo ChangeInfo { get; private set; }
    }
}
