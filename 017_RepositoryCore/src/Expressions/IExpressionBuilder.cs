using System;
using System.Linq.Expressions;

namespace Repository.Core.Expressions
{
    /// <summary>
    /// Turns property names and filter strings into expression trees so that entity queries can be
    /// filtered.
    /// </summary>
    public interface IExpressionBuilder
    {
        /// <summary>
        /// Builds a lambda with one parameter. The lambda uses the given type parameter, and a string that expresses the property
        /// that we want to create an expression around.
        /// </summary>
        /// <param name="type">The type of the parameter to lambda stubs.</param>
        /// <param name="propertyName">The name of the property that we want to create a property expression around.</param>
        /// <returns>A lambda with the type set as type parameter, where the propertyName has been resolved to a property expression.</returns>
        Expression MakePropertyExpression(Type type, string propertyName);

        /// <summary>
        /// Builds a lambda with one parameter. The lambda uses the given generic type parameter, and a filter string. The lambda's
        /// body contains all expressions expressed in the filter string.
        /// </summary>
        /// <typeparam name="T">The type used as parameter to the single parameter lambda.</typeparam>
        /// <param name="filter">The string expressing the different comparisons and conditionals used in the lambda body.</param>
        /// <returns>A lambda where the filter string has been translated to comparison- and conditional expressions.</returns>
        Expression FromFilter<T>(string filter, CaseComparator casing = CaseComparator.Lower);

        /// <summary>
        /// Builds a lambda with one parameter. The lambda's parameter type is determined by the given Type parameter, and a filter
        /// string. The lambda's body contains all expressions expressed in the filter string.
        /// </summary>
        /// <param name="type">The type used as parameter type to the single parameter lambda.</param>
        /// <param name="filter">The string expressing the different comparisons and conditionals used in the lambda body.</param>
        /// <returns>A lambda where the filter string has been translated to comparison- and conditional expressions.</returns>
        Expression FromFilter(Type type, string filter, CaseComparator casing = CaseComparator.Lower);

        /// <summary>
        /// Creates a comparison expression where the propertyName has been resolved to a property expression, and made lambda
        /// invariant by binding the ComparisonExpression to the ConstantExpression comprised from the value.
        /// </summary>
        /// <typeparam name="T">The type of the param in the Func or Expression.</typeparam>
        /// <param name="op">The comparison operator to be used.</param>
        /// <param name="propertyName">
        /// The name of the property that shall be resolved into a property expression and be bound to the constant expression.
        /// </param>
        /// <param name="value">The value which shall be made into a constant expression, and bound to the property expression.</param>
        /// <returns>A lambda invariant comparison expression, where the constant and property expressions has been bound.</returns>
        Expression MakeComparisonExpression<T>(ComparisonOperator op, string propertyName, object value, CaseComparator casing = CaseComparator.Lower);

        /// <summary>
        /// Creates a conditional expression, where the property has been resolved to a comparison expression, and then bound to the
        /// given conditional operation bound to a conditional expression.
        /// </summary>
        /// <typeparam name="T">The type of the param in the Func or Expression.</typeparam>
        /// <param name="conditionalOp">The conditional operation to be used in the conditional expression.</param>
        /// <param name="comparisonOp">
        /// The comparison operation to be used in the actual comparison expression which shall be bound into the conditional op.
        /// </param>
        /// <param name="propertyValues">
        /// The list of tuples, where 'Item1' is the property name and 'Item2' is the value,
        /// which shall be used to bind into the comparison expression.
        /// </param>
        /// <returns>The expression tree built with the previous arguments.</returns>
        Expression MakeConditionalExpression<T>(ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing = CaseComparator.Lower, params PropertyValuePair[] propertyValues);

        /// <summary>
        /// Same as for the MakeConditionalExpression with the generic type, however, in this overload
        /// the type parameter is to be given.
        /// </summary>
        /// <param name="parameterType">The type which sets the parameter in function expression.</param>
        /// <param name="conditionalOp">The conditional operation to be used in the conditional expression.</param>
        /// <param name="comparisonOp">
        /// The comparison operation to be used in the actual comparison expression which shall be bound into the conditional op.
        /// </param>
        /// <param name="propertyValues">
        /// The list of tuples, where 'Item1' is the property name and 'Item2' is the value,
        /// which shall be used to bind into the comparison expression.
        /// </param>
        /// <returns>The expression tree built with the previous arguments.</returns>
        Expression MakeConditionalExpression(Type parameterType, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing = CaseComparator.Lower, params PropertyValuePair[] propertyValues);

        /// <summary>
        /// Joins the new conditions to an existing expression with conditionalOp.
        /// </summary>
        Expression MakeConditionalExpression<T>(Expression expression, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing = CaseComparator.Lower, params PropertyValuePair[] propertyValues);

        /// <summary>
        /// Lists each property an expression refers to, together with the type that declares it.
        /// </summary>
        System.Collections.Generic.IEnumerable<Tuple<Type, string>> GetPropertyReferences(Expression expression);
    }
}
