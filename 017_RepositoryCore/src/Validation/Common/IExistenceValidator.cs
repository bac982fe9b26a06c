/*
 * Adds no members to IValidator<T>; as a distinct type, an existence validator can be requested
 * apart from other validators of the same T.
 */
using System.Collections.Generic;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Domain.Validation;
using Repository.Localization;

namespace Repository.Core.Validation.Common
{
    public interface IExistenceValidator<T> : IValidator<T> where T : class, IValidatable<T>, IRepositoryObject
    {
    }
}
