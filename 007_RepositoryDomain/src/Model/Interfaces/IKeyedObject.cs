/*
 * Objects exposing their key as a LINQ predicate expression and as a unique string.
 */
using System;
using System.Linq.Expressions;

namespace Repository.Domain.Model.Interfaces
{
    public interface IKeyedObject<T> where T : IModelObject
    {
        Expression<Func<T, bool>> GetKeyExpression();
        string GetKeyAsUniqueString();
    }
}
