/*
 * Defines the exception for an edit conflict. It carries the conflicting ConflictItem entries as
 * its data object and through binary serialization, with 409 Conflict as its default status code.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    #region Class Documentation

    /// <summary>
    /// ConflictException thrown in case of an edit conflict.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ConflictException : BackendException
    {
        #region Public Constructors

        /// <summary>
        /// The cast routes to the IEnumerable overload instead of back to this constructor.
        /// </summary>
        public ConflictException(params ConflictItem[] conflictItems)
            : this((IEnumerable<ConflictItem>)conflictItems)
        {
        }

        public ConflictException(IEnumerable<ConflictItem> conflictItems)
        {
            // Stored as given, so unlike BrokenRuleException a null argument leaves ConflictItems
            // and DataObject null.
            ConflictItems = conflictItems;
        }

        protected ConflictException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the "ConflictItems" key written by GetObjectData; a null info gives null
            // items.
            ConflictItems = info == null
                                ? null
                                : (IEnumerable<ConflictItem>)info.GetValue("ConflictItems", typeof(IEnumerable<ConflictItem>));
        }

        #endregion

        #region Public Properties
        public IEnumerable<ConflictItem> ConflictItems { get; }
        public override object DataObject => ConflictItems;

        #endregion

        #region Methods

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.Conflict;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ConflictItems", ConflictItems);
        }

        #endregion
    }

    #endregion
}
