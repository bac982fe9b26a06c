/*
 * Extends IValidator<T> for schema path objects with a check of an HTTP header name, where
 * emptyIsAllowed decides whether an empty name passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation.Common
{
    public interface IPersistenceValidator<T> : IValidator<T> where T : class, IValidatable<T>, ISchemaPathObject
    {
        bool HttpHeaderNameIsValid(string httpHeaderName, bool emptyIsAllowed);
    }
}
