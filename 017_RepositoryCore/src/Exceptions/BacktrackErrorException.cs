/*
 * Defines an exception that carries a BacktrackError describing a rules parse failure, exposes it
 * as the data object and keeps it across binary serialization. All four public constructors funnel
 * into the one taking a LocalizedResource, an inner exception and the parse error. The expression
 * overloads wrap the message in a new LocalizedResource, and the overloads without an inner
 * exception pass null for it.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Exceptions;

namespace Repository.Core.Exceptions
{
    #region Class Documentation

    /// <summary>
    /// Exception thrown when there is a rules parse error.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class BacktrackErrorException : BackendException
    {
        #region Public Constructors

        public BacktrackErrorException(Expression<Func<string>> localizedMessage, BacktrackError parseError)
            : this(new LocalizedResource(localizedMessage), null, parseError)
        {
        }

        public BacktrackErrorException(Expression<Func<string>> localizedMessage, Exception innerException, BacktrackError parseError)
            : this(new LocalizedResource(localizedMessage), innerException, parseError)
        {
        }

        public BacktrackErrorException(LocalizedResource localizedMessage, BacktrackError parseError)
            : this(localizedMessage, null, parseError)
        {
        }

        public BacktrackErrorException(LocalizedResource localizedMessage, Exception innerException, BacktrackError parseError)
            : base(localizedMessage, innerException)
        {
            // The parse error is stored as given, so a null here leaves both ParseError and
            // DataObject null.
            ParseError = parseError;
        }

        protected BacktrackErrorException(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads back the value written under the "ParseError" key by GetObjectData, so the two
            // key strings must stay identical; a null info yields a null ParseError.
            ParseError = info == null ? null : (BacktrackError)info.GetValue("ParseError", typeof(BacktrackError));
        }

        #endregion

        #region Public Properties

        public BacktrackError ParseError { get; }
        /// <summary>
        /// Returns the parse error in place of any separately supplied data object.
        /// </summary>
        public override object DataObject => ParseError;

        #endregion

        #region Methods

        protected override HttpStatusCode DefaultStatusCode => HttpStatusCode.BadRequest;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ParseError", ParseError);
        }

        #endregion
    }

    #endregion
}
