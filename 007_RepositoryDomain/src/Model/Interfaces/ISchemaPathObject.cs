/*
 * Objects with a settable schema path that can also give the path for a property, named either by
 * string or by expression.
 */
using System;
using System.Linq.Expressions;

namespace Repository.Domain.Model.Interfaces
{
    public interface ISchemaPathObject : IModelObject
    {
        string SchemaPath { get; set; }
        string GetSchemaPath(string propertyName);
        string GetSchemaPath(Expression<Func<object>> propertyNameExpression);
    }
}
