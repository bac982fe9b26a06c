/*
 * Orders an in-memory sequence from a text sort specification such as "Name desc, Created", and
 * supplies a culture-aware comparer for arbitrary values. The public OrderBy parses the text into
 * property and direction pairs, then folds them over the sequence so the first pair starts the
 * ordering and each later pair refines it. Each property name becomes a lambda through the
 * injected expression builder. LocalizedComparer stands apart from that path.
 */
using Repository.Core.Exceptions;
using Repository.Domain.Model;
using Garvovex.Sense.Common;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Repository.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace Repository.Core.Expressions
{
    /// <summary>
    /// Implements server side sorting with type tagging. 
    /// </summary>
    public class Sorter : ISorter
    {
        /// <summary>
        /// Only this word, matched case-insensitively, makes a key descending; any other second
        /// word, such as "asc", leaves it ascending.
        /// </summary>
        private const string DESCENDING = "desc";
        private readonly IExpressionBuilder _expressionBuilder;

        public Sorter(IExpressionBuilder expressionBuilder)
        {
            _expressionBuilder = expressionBuilder;
        }
        
        /// <summary>
        /// One parsed sort key, holding the property name as written and its direction.
        /// </summary>
        private class OrderByProperty
        {
            public OrderByProperty(string propertyName, bool ascending)
            {
                this.PropertyName = propertyName;
                this.Ascending = ascending;
            }

            public string PropertyName { get; }

            public bool Ascending { get; }
        }

        /// <summary>
        /// Sort the enumerable on the orderByExpression
        /// </summary>
        public IEnumerable<T> OrderBy<T>(IEnumerable<T> enumerable, string orderByExpr)
        {
            if (orderByExpr == null)
            {
                return enumerable;
            }

            List<OrderByProperty> orderByProperties = SplitOrderByExpression(orderByExpr);
            // Text that yields no keys, such as ", ,", is treated like a null specification and
            // leaves the sequence unsorted.
            if (orderByProperties.Count == 0)
            {
                return enumerable;
            }

            Type innerType = typeof(T);
            IEnumerable cast = innerType == typeof(T) ? enumerable : (IEnumerable)enumerable.Cast(innerType);

            int orderByCounter = 0;
            // The lambda captures the counter and increments it on every step, so only the first
            // key gets isFirst true; "Name desc, Created" gives OrderByDescending on Name, then
            // ThenBy on Created.
            cast = orderByProperties.Aggregate(cast, (current, orderByProperty) => this.OrderBy(current, innerType, orderByProperty, orderByCounter++ == 0));
            return innerType == typeof(T) ? (IEnumerable<T>)cast : (IEnumerable<T>)cast.Cast(typeof(T));
        }

        /// <summary>
        /// Later keys use ThenBy or ThenByDescending so they break ties left by earlier keys
        /// instead of replacing that order.
        /// </summary>
        private IEnumerable OrderBy(IEnumerable enumerable, Type innerType, OrderByProperty orderByProperty, bool isFirst)
        {
            Expression expression = this._expressionBuilder.MakePropertyExpression(innerType, orderByProperty.PropertyName);
            // A null expression means the name did not resolve on the element type, and the error
            // reports the name that was requested.
            if (expression == null)
            {
                throw new InvalidExpressionException(new LocalizedResource(() => QRS.repository_core_expressions_sorter_orderby_property_not_found, orderByProperty.PropertyName));
            }

            LambdaExpression lambda = ExpressionBuilder.ToLambda(innerType, expression);

            if (isFirst)
            {
                return orderByProperty.Ascending
                           ? enumerable.OrderBy(lambda)
                           : enumerable.OrderByDescending(lambda);
            }
            return orderByProperty.Ascending
                       ? enumerable.ThenBy(lambda)
                       : enumerable.ThenByDescending(lambda);
        }

        /// <summary>
        /// Splits the order by expression on , and creates a List of OrderByProperty
        /// </summary>
        private List<OrderByProperty> SplitOrderByExpression(string orderByExpr)
        {
            // "Name desc, Created" splits into "Name desc" and " Created", then into [Name, desc]
            // and [Created]. ToList forces the whole parse here, so a bad entry throws before any
            // sorting starts.
            return orderByExpr.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                              .Select(x => x.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                              .Select(x => 
                              {
                                  // A key with three or more words, such as "Name desc extra",
                                  // rejects the whole specification.
                                  if (x.Length > 2)
                                  {
                                      throw new InvalidExpressionException(new LocalizedResource(() => QRS.repository_core_expressions_sorter_invalid_orderby_expression, orderByExpr));
                                  }
                                  // An entry made only of spaces splits into no words and becomes
                                  // null, which the following Where drops.
                                  return x.Any() ? new OrderByProperty(x[0], x.Length < 2 || !x[1].Equals(DESCENDING, StringComparison.CurrentCultureIgnoreCase)) : null;
                              })
                              .Where(x => x != null)
                              .ToList();
        }

        /// <summary>
        /// Compares two values, using the column name only to pick a field when both values are
        /// users or both are streams.
        /// </summary>
        public class LocalizedComparer : IComparer<object>
        {

            readonly string _referencedColumnName;
            private const string NO_COLUMN = "";

            public LocalizedComparer(string referencedColumnName = NO_COLUMN) => _referencedColumnName = referencedColumnName;

            public int Compare(object s1, object s2)
            {
                // Null sorts before any non-null value, and two nulls are equal.
                if (s1 == null && s2 != null) return -1;
                if (s2 == null && s1 != null) return 1;
                if (s1 == null) return 0;

                // Strings are checked before IComparable so they compare case-insensitively; the
                // second value goes through ToString, so it is compared as text.
                if (s1 is string)
                {
                    return String.Compare(s1.ToString(), s2.ToString(), ignoreCase: true, culture: CultureInfo.CurrentCulture);
                }
                else if (s1 is IComparable comparable)
                {
                    return comparable.CompareTo(s2);
                }
                else if (s1 is User user1 && s2 is User user2)
                {
                    // With the column name "name", in any casing, users compare by Name
                    // case-insensitively in the current culture.
                    if(_referencedColumnName.Equals("name", StringComparison.OrdinalIgnoreCase))
                    {
                        return String.Compare(user1.Name, user2.Name, ignoreCase: true, culture: CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        System.Diagnostics.Debugger.Break();
                        throw new NotImplementedException();
                    }
                }
                else if (s1 is Domain.Model.Stream stream1 && s2 is Domain.Model.Stream stream2)
                {
                    if (_referencedColumnName.Equals("name", StringComparison.OrdinalIgnoreCase))
                    {
                        return String.Compare(stream1.Name, stream2.Name, ignoreCase: true, culture: CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        System.Diagnostics.Debugger.Break();
                        throw new NotImplementedException();
                    }
                }
                else
                {
                    // Other values compare by their ToString text, case-insensitively in the
                    // current culture.
                    return String.Compare(s1.ToString(), s2.ToString(), ignoreCase: true, culture: CultureInfo.CurrentCulture);
                }
            }
        }
    }
}
