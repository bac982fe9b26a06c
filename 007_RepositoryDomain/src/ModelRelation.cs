/*
 * Describes one relation from a model type to a related model type through a named property, and
 * lets callers read that property from a model object. Reading goes through a delegate that is
 * compiled from an expression tree on first use and then reused. Equality and hashing cover the
 * descriptive fields other than NavigationalDefined, which lets RelationBuilder skip relations it
 * has already recorded.
 */
using System;

using System.Linq.Expressions;

using Repository.Domain.Model.Interfaces;

namespace Repository.Domain
{
    using System.Diagnostics;

    [DebuggerDisplay("{Type}.{RelatedByPropertyName} ({RelatedToType}), IsSingle={IsSingle}, IsChild={IsChild}")]
    public class ModelRelation
    {
        /// <summary>
        /// Built lazily, so the expression compile cost is paid only by relations that are actually
        /// followed, and only once per instance.
        /// </summary>
        readonly Lazy<Func<IModelObject, object>> _followFunc;

        public ModelRelation(Type type, Type relatedToType, string relatedByPropertyName, bool isSingle, bool isChild, bool isOptional, bool navigationalDefined)
        {
            Type = type;
            RelatedToType = relatedToType;
            RelatedByPropertyName = relatedByPropertyName;
            IsSingle = isSingle;
            IsChild = isChild;
            IsOptional = isOptional;
            NavigationalDefined = navigationalDefined;
            _followFunc = new Lazy<Func<IModelObject, object>>(() =>
            {
                ParameterExpression p1  = Expression.Parameter(typeof(IModelObject));
                // For Type Order and RelatedByPropertyName "Lines" this compiles item =>
                // (object)((Order)item).Lines; passing an item that is not a Type instance makes
                // the cast throw.
                return Expression.Lambda<Func<IModelObject, object>>(Expression.Property(Expression.Convert(p1, Type), RelatedByPropertyName), p1).Compile();
            });
        }

        public Type Type { get; private set; }
        public Type RelatedToType { get; private set; }
        public string RelatedByPropertyName { get; private set; }
        public bool IsSingle { get; private set; }
        public bool IsChild { get; private set; }
        public bool IsOptional { get; private set; }
        public bool NavigationalDefined { get; private set; }

        public TReturn Follow<TReturn>(IModelObject item) where TReturn : class
        {
            // The cast throws if the property value is not a TReturn; a null value passes through
            // as null.
            return (TReturn) Follow(item);
        }

        public object Follow(IModelObject item)
        {
            return _followFunc.Value(item);
        }

        public override bool Equals(object obj)
        {
            // NavigationalDefined is left out, so two relations that differ only in that flag
            // count as equal.
            if(!(obj is ModelRelation modelRelation)) return false;

            return
                modelRelation.Type == Type &&
                modelRelation.RelatedToType == RelatedToType &&
                modelRelation.RelatedByPropertyName == RelatedByPropertyName &&
                modelRelation.IsSingle == IsSingle &&
                modelRelation.IsChild == IsChild &&
                modelRelation.IsOptional == IsOptional;
        }

        public override int GetHashCode()
        {
            // Concatenates the same fields Equals compares, with the bools rendered as text, so
            // equal relations hash equally.
            return (Type.FullName + RelatedToType.FullName + RelatedByPropertyName + IsSingle + IsChild + IsOptional).GetHashCode();
        }
    }
}
