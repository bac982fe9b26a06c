using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Configuration;
using Repository.Core.Exceptions;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;

namespace Repository.Core.Expressions
{
	public class ExpressionBuilder : IExpressionBuilder
	{
		private readonly INodeConfig _nodeConfig;

		public ExpressionBuilder(INodeConfig nodeConfig)
		{
			_nodeConfig = nodeConfig;
			_caseComparisonExpressions = new Dictionary<ComparisonOperator, CaseExpressionDelegate>
			{
				{ComparisonOperator.Eq, CreateEqualsExpression},
				{ComparisonOperator.Ne, CreateNotEqualsExpression},
				{ComparisonOperator.Sw, CreateStartsWithExpression},
				{ComparisonOperator.Ew, CreateEndsWithExpression},
				{ComparisonOperator.So, CreateContainsExpression}
			};
		}

		/// <summary>
		/// Parse a string representation of a filter expression.
		/// <example>For example: name eq 'Hello World'</example>
		/// </summary>
		public Expression FromFilter<T>(string filter, CaseComparator casing = CaseComparator.Lower)
		{
			return filter != null ? ParseExpression(CreateParameterExpression<T>(), new Dictionary<string, Expression>(), filter, casing) : null;
		}

		/// <summary>
		/// Parse a string representation of a filter expression.
		/// <example>For example: name eq 'Hello World'</example>
		/// </summary>
		public Expression FromFilter(Type type, string filter, CaseComparator casing = CaseComparator.Lower)
		{
			return filter != null ? ParseExpression(CreateParameterExpression(type), new Dictionary<string, Expression>(), filter, casing) : null;
		}

		/// <summary>
		/// Create a comparison expression.
		/// </summary>
		/// <param name="op">The operator to compare run a comparison against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <param name="value">The value to compare against the property.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeComparisonExpression(ComparisonOperator.Eq, "User.FirstName", "Scooby")
		/// creates the comparison expression 'x.User.FirstName == "Scooby"'.
		/// </example>
		/// <returns>The comparison expression.</returns>
		public Expression MakeComparisonExpression<T>(ComparisonOperator op, string propertyName, object value, CaseComparator casing)
		{
			return MakeComparisonExpression(typeof(T), op, propertyName, value, casing);
		}

		/// <summary>
		/// Create a comparison expression.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="op">The operator to compare run a comparison against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <param name="value">The value to compare against the property.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeComparisonExpression(ComparisonOperator.Eq, "User.FirstName", "Scooby")
		/// creates the comparison expression 'x.User.FirstName == "Scooby"'.
		/// </example>
		/// <returns>The comparison expression.</returns>
		public Expression MakeComparisonExpression(Type parameterType, ComparisonOperator op, string propertyName, object value,
			CaseComparator casing)
		{
			return MakeComparisonExpression(CreateParameterExpression(parameterType), op, propertyName, value, casing);
		}

		/// <summary>
		/// Create a comparison expression.
		/// </summary>
		/// <param name="expression">An expression lambda on which to create the comparison expression (e.g. x == x.User).</param>
		/// <param name="op">The operator to compare run a comparison against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <param name="value">The value to compare against the property.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeComparisonExpression(conditionalExpression, ComparisonOperator.Eq, "FirstName", "Scooby");
		/// creates the comparison expression 'x == x.User && x.FirstName == "Scooby"'
		/// for a conditionalExpression that is on the form 'x == x.User'.
		/// </example>
		/// <returns>The comparison expression.</returns>
		public Expression MakeComparisonExpression<T>(Expression expression, ComparisonOperator op, string propertyName, object value,
			CaseComparator casing)
		{
			return MakeComparisonExpression(typeof(T), expression, op, propertyName, value, casing);
		}

		/// <summary>
		/// Create a comparison expression.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="expression">An expression lambda on which to create the comparison expression (e.g. x == x.User).</param>
		/// <param name="op">The operator to compare run a comparison against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <param name="value">The value to compare against the property.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeComparisonExpression(conditionalExpression, ComparisonOperator.Eq, "FirstName", "Scooby");
		/// creates the comparison expression 'x == x.User && x.FirstName == "Scooby"'
		/// for a conditionalExpression that is on the form 'x == x.User'.
		/// </example>
		/// <returns>The comparison expression.</returns>
		public Expression MakeComparisonExpression(Type parameterType, Expression expression, ComparisonOperator op, string propertyName,
			object value, CaseComparator casing)
		{
			var parameter = FindParameterExpressions(parameterType, expression).First();
			return MakeComparisonExpression(parameter, op, propertyName, value, casing);
		}

		/// <summary>
		/// Create a comparison expression on a parameter expression.
		/// </summary>
		/// <param name="parameter">The parameter (or expression) on which to create the comparison expression (e.g. x == x.User).</param>
		/// <param name="op">The operator to compare run a comparison against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <param name="value">The value to compare against the property.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeComparisonExpression(parameterExpression, ComparisonOperator.Eq, "User.FirstName", "Scooby");
		/// creates the comparison expression 'x => x.User.FirstName == "Scooby"'
		/// for a parameterExpression that is on the form 'x'.
		/// </example>
		/// <returns>The comparison expression.</returns>
		public Expression MakeComparisonExpression(ParameterExpression parameter, ComparisonOperator op, string propertyName, object value,
			CaseComparator casing)
		{
			bool hasSubPropertyCalls;
			var propertyExpression = CreatePropertyExpression(parameter, propertyName, out hasSubPropertyCalls, false);
			var constantExpression = Expression.Constant(value);
			return CreateComparisonExpression(op, propertyExpression, constantExpression, casing);
		}

		/// <summary>
		/// Make a compound conditional expression from a set of property names and values.
		/// </summary>
		/// <param name="conditionalOp">The conditional operator that logically relates the comparison expressions.</param>
		/// <param name="comparisonOp">The comparison operator that relates a property to a value.</param>
		/// <param name="propertyValues">An array or property-value pairs.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeConditionalExpression(ConditionalOperator.Or, ComparisonOperator.Eq, new PropertyValuePair("User.FirstName", "Scooby"), new PropertyValuePair("User.LastName", "Dooby"));
		/// creates the conditional expression 'x.User.FirstName == "Scooby" || x.User.LastName == "Dooby"'.
		/// </example>
		/// <returns>The conditional expression.</returns>
		public Expression MakeConditionalExpression<T>(ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing, params PropertyValuePair[] propertyValues)
		{
			return MakeConditionalExpression(typeof(T), conditionalOp, comparisonOp, casing, propertyValues);
		}

		/// <summary>
		/// Make a compound conditional expression from a set of property names and values.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="conditionalOp">The conditional operator that logically relates the comparison expressions.</param>
		/// <param name="comparisonOp">The comparison operator that relates a property to a value.</param>
		/// <param name="propertyValues">An array or property-value pairs.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <example>
		/// MakeConditionalExpression(ConditionalOperator.Or, ComparisonOperator.Eq, new PropertyValuePair("User.FirstName", "Scooby"), new PropertyValuePair("User.LastName", "Dooby"));
		/// creates the conditional expression 'x.User.FirstName == "Scooby" || x.User.LastName == "Dooby"'.
		/// </example>
		/// <returns>The conditional expression.</returns>
		public Expression MakeConditionalExpression(Type parameterType, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing, params PropertyValuePair[] propertyValues)
		{
			return MakeConditionalExpression(parameterType, null, conditionalOp, comparisonOp, casing, propertyValues);
		}

		/// <summary>
		/// Make a compound conditional expression from a set of property names and values.
		/// The compound conditional expression will be applied on an existing conditional expression.
		/// </summary>
		/// <param name="expression">An expression lambda upon which to create the compound conditional expression (e.g. x == x.User).</param>
		/// <param name="conditionalOp">The conditional operator that logically relates the comparison expressions.</param>
		/// <param name="comparisonOp">The comparison operator that relates a property to a value.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <param name="propertyValues">An array or property-value pairs.</param>
		/// <example>
		/// MakeConditionalExpression(conditionalExpression, ConditionalOperator.Or, ComparisonOperator.Eq, new PropertyValuePair("FirstName", "Scooby"), new PropertyValuePair("LastName", "Dooby"));
		/// creates the conditional expression 'x == x.User && (x.FirstName == "Scooby" || x.LastName == "Dooby")' for a conditionalExpression that is on the form 'x == x.User'.
		/// </example>
		/// <returns>The conditional expression.</returns>
		public Expression MakeConditionalExpression<T>(Expression expression, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing, params PropertyValuePair[] propertyValues)
		{
			return MakeConditionalExpression(typeof(T), expression, conditionalOp, comparisonOp, casing, propertyValues);
		}

		/// <summary>
		/// Make a compound conditional expression from a set of property names and values.
		/// The compound conditional expression will be applied on an existing conditional expression.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="expression">An expression lambda upon which to create the compound conditional expression (e.g. x == x.User).</param>
		/// <param name="conditionalOp">The conditional operator that logically relates the comparison expressions.</param>
		/// <param name="comparisonOp">The comparison operator that relates a property to a value.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <param name="propertyValues">An array or property-value pairs.</param>
		/// <example>
		/// MakeConditionalExpression(conditionalExpression, ConditionalOperator.Or, ComparisonOperator.Eq, new PropertyValuePair("FirstName", "Scooby"), new PropertyValuePair("LastName", "Dooby"));
		/// creates the conditional expression 'x == x.User && (x.FirstName == "Scooby" || x.LastName == "Dooby")' for a conditionalExpression that is on the form 'x == x.User'.
		/// </example>
		/// <returns>The conditional expression.</returns>
		public Expression MakeConditionalExpression(Type parameterType, Expression expression, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing, params PropertyValuePair[] propertyValues)
		{
			var parameter = FindParameterExpressions(parameterType, expression).First();
			return MakeConditionalExpression(parameter, conditionalOp, comparisonOp, casing, propertyValues);
		}

		/// <summary>
		/// Make a compound conditional expression from a set of property names and values.
		/// The compound conditional expression will be applied on an existing parameter or conditional expression.
		/// </summary>
		/// <param name="parameter">The parameter (or expression) on which to create the compound conditional expression (e.g. x == x.User).</param>
		/// <param name="conditionalOp">The conditional operator that logically relates the comparison expressions.</param>
		/// <param name="comparisonOp">The comparison operator that relates a property to a value.</param>
		/// <param name="casing">The case employed when comparing strings.</param>
		/// <param name="propertyValues">An array or property-value pairs.</param>
		/// <example>
		/// MakeConditionalExpression(parameterExpression, ConditionalOperator.Or, ComparisonOperator.Eq, new PropertyValuePair("FirstName", "Scooby"), new PropertyValuePair("LastName", "Dooby"));
		/// creates the conditional expression 'x => (x.FirstName == "Scooby" || x.LastName == "Dooby")' for a parameterExpression that is on the form 'x'.
		/// </example>
		/// <returns>The conditional expression.</returns>
		public Expression MakeConditionalExpression(ParameterExpression parameter, ConditionalOperator conditionalOp, ComparisonOperator comparisonOp, CaseComparator casing, params PropertyValuePair[] propertyValues)
		{
			//HACK: Arbitrary keep order node till 3 comparisons, then create a tree with depth 2.
			if (propertyValues.Length <= 3)
			{
				// For three or fewer pairs the comparisons are folded in order, and each new one
				// goes on the left. Aggregate with a null seed relies on Combine returning the
				// other side when one is null, so an empty array yields null.
				return
					propertyValues.Select(
						propertyValue => MakeComparisonExpression(parameter, comparisonOp, propertyValue.PropertyName, propertyValue.Value, casing))
						.Aggregate(
							(Expression) null,
							(
								x,
								comparisonExpression) =>
								Combine(conditionalOp, comparisonExpression, x));
			}

			// Larger sets are split in half, and each half is handled recursively. For example, 7
			// pairs split into 3 and 4.
			var numberOfElementsInChildren = propertyValues.Length/2;
			var leftExpression = MakeConditionalExpression(parameter, conditionalOp, comparisonOp, casing,
				propertyValues.Take(numberOfElementsInChildren).ToArray());
			var rightExpression = MakeConditionalExpression(parameter, conditionalOp, comparisonOp, casing,
				propertyValues.Skip(numberOfElementsInChildren).ToArray());
			return Combine(conditionalOp, leftExpression, rightExpression);
		}

		/// <summary>
		/// Create a property expression without any comparison.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="propertyName">The property or path of property (eg. User.FirstName) to run the comparison on.</param>
		/// <returns>The property expression.</returns>
		public Expression MakePropertyExpression(Type parameterType, string propertyName)
		{
			bool hasSubPropertyCalls;
			return CreatePropertyExpression(CreateParameterExpression(parameterType), propertyName, out hasSubPropertyCalls, true);
		}


		/// <summary>
		/// Create a lambda expression from the expression as the body.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="expression">The body of the lambda expression.</param>
		/// <returns>The lambda expression.</returns>
		public static LambdaExpression ToLambda<T>(Expression expression)
		{
			return ToLambda(typeof(T), expression);
		}

		/// <summary>
		/// Create a lambda expression from the expression as the body.
		/// </summary>
		/// <param name="parameterType">The type of object that the expression should run against.</param>
		/// <param name="expression">The body of the lambda expression.</param>
		/// <returns>The lambda expression.</returns>
		public static LambdaExpression ToLambda(Type parameterType, Expression expression)
		{
			var lambda = expression as LambdaExpression;
			if (lambda != null)
				return lambda;

			var parameters = FindParameterExpressions(parameterType, expression);
			// The parameters come from the body itself, so the lambda binds the same
			// ParameterExpression instance that the body uses.
			return Expression.Lambda(typeof(Func<,>).MakeGenericType(parameterType, expression.Type), expression, parameters);
		}

		/// <summary>
		/// Create a lambda expression from the expression as the body.
		/// Then create a delegate from that.
		/// </summary>
		/// <typeparam name="TParam"></typeparam>
		/// <typeparam name="TResult"></typeparam>
		/// <param name="expression">The body of the lambda expression.</param>
		/// <returns>The delegate.</returns>
		public static Func<TParam, TResult> CompileAsLambda<TParam, TResult>(Expression expression)
		{
			if (expression == null)
				return null;

			var lambda = (Expression<Func<TParam, TResult>>) ToLambda<TParam>(expression);
			return lambda == null ? null : lambda.Compile();
		}

		#region Combiners

		/// <summary>
		/// Create a compound conditional expression from the two specified expressions.
		/// </summary>
		/// <typeparam name="T">The type of the parameter on which the conditional expression is to be created.</typeparam>
		/// <param name="op">The operator to be employed to create the conditional expression.</param>
		/// <param name="leftExpression">The left condition in the condition expression to be created.</param>
		/// <param name="rightExpression">The right condition in the condition expression to be created.</param>
		/// <returns>The expression.</returns>
		public static LambdaExpression CombineAsLambda<T>(ConditionalOperator op, Expression leftExpression, Expression rightExpression)
		{
			return ToLambda<T>(Combine(op, leftExpression, rightExpression));
		}

		/// <summary>
		/// Create a compound conditional expression from the two specified expressions.
		/// </summary>
		/// <param name="parameterType">The type of the parameter on which the conditional expression is to be created.</param>
		/// <param name="op">The operator to be employed to create the conditional expression.</param>
		/// <param name="leftExpression">The left condition in the condition expression to be created.</param>
		/// <param name="rightExpression">The right condition in the condition expression to be created.</param>
		/// <returns>The expression.</returns>
		public static LambdaExpression CombineAsLambda(Type parameterType, ConditionalOperator op, Expression leftExpression, Expression rightExpression)
		{
			return ToLambda(parameterType, Combine(op, leftExpression, rightExpression));
		}

		/// <summary>
		/// Create a compound conditional expression from the two specified expressions.
		/// If any of the expressions are themselves conditional expressions, these are added non-lambda to the compound conditional expression.
		/// </summary>
		/// <param name="op">The operator to be employed to create the conditional expression.</param>
		/// <param name="leftExpression">The left condition in the condition expression to be created.</param>
		/// <param name="rightExpression">The right condition in the condition expression to be created.</param>
		/// <returns>The expression.</returns>
		public static Expression Combine(ConditionalOperator op, Expression leftExpression, Expression rightExpression)
		{
			if (leftExpression == null)
				return rightExpression;
			if (rightExpression == null)
				return leftExpression;

			var leftLambda = leftExpression as LambdaExpression;
			var rightLambda = rightExpression as LambdaExpression;
			// A lambda is unwrapped to its body so that both sides can share one parameter, the
			// one ToLambda finds later.
			leftExpression = (leftLambda != null ? leftLambda.Body : null) ?? leftExpression;
			rightExpression = (rightLambda != null ? rightLambda.Body : null) ?? rightExpression;
			return CreateConditionalExpression(op, leftExpression, rightExpression);
		}

		#endregion Combiners

		#region Comparers

		/// <summary>
		/// Create comparison expression.
		/// </summary>
		/// <typeparam name="T">The type of the parameter on which the comparison expression is to be created.</typeparam>
		/// <param name="op">The operator to employed when comparing the leftExpression and rightExpression.</param>
		/// <param name="leftExpression">The left side of the comparison.</param>
		/// <param name="rightExpression">The right side of the comparison.</param>
		/// <param name="casing">A CaseComparator indicating casing for any string comparison.</param>
		/// <returns>The expression.</returns>
		public LambdaExpression CompareAsLambda<T>(ComparisonOperator op, Expression leftExpression, Expression rightExpression, CaseComparator casing)
		{
			return ToLambda<T>(Compare(op, leftExpression, rightExpression, casing));
		}

		/// <summary>
		/// Create comparison expression.
		/// </summary>
		/// <param name="parameterType">The type of the parameter on which the comparison expression is to be created.</param>
		/// <param name="op">The operator to employed when comparing the leftExpression and rightExpression.</param>
		/// <param name="leftExpression">The left side of the comparison.</param>
		/// <param name="rightExpression">The right side of the comparison.</param>
		/// <param name="casing">A CaseComparator indicating casing for any string comparison.</param>
		/// <returns>The expression.</returns>
		public LambdaExpression CompareAsLambda(Type parameterType, ComparisonOperator op, Expression leftExpression, Expression rightExpression, CaseComparator casing)
		{
			return ToLambda(parameterType, Compare(op, leftExpression, rightExpression, casing));
		}

		/// <summary>
		/// Create comparison expression.
		/// </summary>
		/// <param name="op">The operator to employed when comparing the leftExpression and rightExpression.</param>
		/// <param name="leftExpression">The left side of the comparison.</param>
		/// <param name="rightExpression">The right side of the comparison.</param>
		/// <param name="casing">A CaseComparator indicating casing for any string comparison.</param>
		/// <returns>The expression.</returns>
		public Expression Compare(ComparisonOperator op, Expression leftExpression, Expression rightExpression, CaseComparator casing)
		{
			// A missing side makes the other side the whole result, without any comparison.
			if (leftExpression == null)
				return rightExpression;
			if (rightExpression == null)
				return leftExpression;

			return CreateComparisonExpression(op, leftExpression, rightExpression, casing);
		}

		#endregion Comparers

		#region Operators

		private static bool IsConditionalOperator(string op)
		{
			// Operator names are matched case-insensitively against the enum names, so "AND" and
			// "and" are both accepted.
			return Enum.GetNames(typeof (ConditionalOperator)).Any(x => x.Equals(op, StringComparison.CurrentCultureIgnoreCase));
		}

		private static bool IsOperator<T>(string op, T @operator) where T : struct
		{
			return @operator.ToString().Equals(op, StringComparison.CurrentCultureIgnoreCase);
		}

		private static ConditionalOperator GetConditionalOperator(string op)
		{
			if (!IsConditionalOperator(op))
			{
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_conditional_operator, op));
			}

			return
				(ConditionalOperator)
					Enum.Parse(typeof (ConditionalOperator),
						Enum.GetNames(typeof (ConditionalOperator)).First(x => x.Equals(op, StringComparison.CurrentCultureIgnoreCase)));
		}

		private static bool IsComparisonOperator(string op)
		{
			return Enum.GetNames(typeof (ComparisonOperator)).Any(x => x.Equals(op, StringComparison.CurrentCultureIgnoreCase));
		}

		private static ComparisonOperator GetComparisonOperator(string op)
		{
			if (!IsComparisonOperator(op))
			{
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_comparison_operator, op));
			}

			return
				(ComparisonOperator)
					Enum.Parse(typeof (ComparisonOperator),
						Enum.GetNames(typeof (ComparisonOperator)).First(x => x.Equals(op, StringComparison.CurrentCultureIgnoreCase)));
		}

		#endregion Operators

		#region Parameters

		internal static ParameterExpression CreateParameterExpression<T>()
		{
			return CreateParameterExpression(typeof(T));
		}

		internal static ParameterExpression CreateParameterExpression(Type parameterType)
		{
			return Expression.Parameter(parameterType);
		}

		#endregion Parameters

		#region Find parameter expressions

		public static IEnumerable<ParameterExpression> FindParameterExpressions<T>(Expression expression)
		{
			return FindParameterExpressions(typeof(T), expression);
		}

		public static IEnumerable<ParameterExpression> FindParameterExpressions(Type parameterType, Expression expression)
		{
			var lambda = expression as LambdaExpression;
			expression = lambda != null ? lambda.Body : expression;
			var list = FindParameterExpressions(expression).Distinct().ToList();
			// An expression that uses no parameter still gets a fresh one, so a lambda can always
			// be built.
			if (!list.Any())
				list.Add(CreateParameterExpression(parameterType));
			return list;
		}

		private static IEnumerable<ParameterExpression> FindParameterExpressions(Expression expression)
		{
			if (expression == null)
				yield break;
			if (expression is ParameterExpression)
				yield return (ParameterExpression)expression;
			var memberExpression = expression as MemberExpression;
			if (memberExpression != null)
			{
				foreach (var childParameter in FindParameterExpressions(memberExpression.Expression))
					yield return childParameter;
			}
			else if (expression is UnaryExpression)
			{
				foreach (var childParameter in FindParameterExpressions(((UnaryExpression)expression).Operand))
					yield return childParameter;
			}
			else if (expression is BinaryExpression)
			{
				foreach (var childParameter in FindParameterExpressions(((BinaryExpression)expression).Left))
					yield return childParameter;
				foreach (var childParameter in FindParameterExpressions(((BinaryExpression)expression).Right))
					yield return childParameter;
			}
			else if (expression is MethodCallExpression)
			{
				var methodCallExpression = (MethodCallExpression)expression;
				if (methodCallExpression.Object != null)
				{
					foreach (var childParameter in FindParameterExpressions(methodCallExpression.Object))
						yield return childParameter;
				}
				foreach (var argument in methodCallExpression.Arguments)
				{
					foreach (var childParameter in FindParameterExpressions(argument))
						yield return childParameter;
				}
			}
			else if (expression is IndexExpression)
			{
				// Assumes the indexed object is itself the parameter; any other object makes this
				// cast throw.
				yield return (ParameterExpression)((IndexExpression)expression).Object;
			}
			else if (expression is ConditionalExpression)
			{
				var conditionalExpression = (ConditionalExpression)expression;
				foreach (var childParameter in FindParameterExpressions(conditionalExpression.Test))
					yield return childParameter;
				foreach (var childParameter in FindParameterExpressions(conditionalExpression.IfTrue))
					yield return childParameter;
				foreach (var childParameter in FindParameterExpressions(conditionalExpression.IfFalse))
					yield return childParameter;
			}
		}

		#endregion Find parameter expressions

		#region Create expression from filter

		private Expression ParseExpression(ParameterExpression parameter, IDictionary<string, Expression> expressions, string expr, CaseComparator casing)
		{
			//Empty expression
			if (string.IsNullOrEmpty(expr))
				throw new InvalidExpressionException(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_expression);

			//Parse out any nested conditional expressions
			var originalExpression = expr;
			var patternChanged = true;
			var insideQuote = false;
			var parenthesisStartStack = new Stack<int>();
			while (patternChanged)
			{
				patternChanged = false;
				for (var i = 0; i < expr.Length; i++)
				{
					if (expr[i] == '\'')
					{
						// See if index is inside '' and closing is at intended point.
						// Check for escape characters and see how many backslashes are there. If odd then quote is escaped otherwise if even as it would be from the $format then the quote is real.
						// Count make sure since ' may be inside a ''
						var k = i;
						k--;
						var escapeCounter = 0;
						// The loop stops at k > 0, so a backslash at index 0 is never counted.
						// Backslashes are only counted while they directly precede the quote.
						for (; k > 0 && expr[k] == '\\'; k--)
						{
							escapeCounter++;
						}
						//Odd number of escapes "'bla \' bla '"
						//Even number of escapes "'bla  \\'  bla '"
						if (escapeCounter % 2 != 1)
						{
							insideQuote = !insideQuote;
						}
					}
					else if (expr[i] == '(' && !insideQuote)
					{
						parenthesisStartStack.Push(i);
						continue;
					}
					else if (expr[i] == ')' && !insideQuote)
					{
						if (parenthesisStartStack.Count == 0)
						{
							throw new InvalidExpressionException(new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_parantheses_mismatch, originalExpression));
						}
						var startPos = parenthesisStartStack.Pop();

						// Only an outermost group is folded; the enclosing pair is popped first,
						// so inner groups are handled by the recursive parse of the group's text.
						// A group right after "count" is left in place, so "count(tags)" stays one
						// token for the comparison parser.
						if (parenthesisStartStack.Count == 0 &&
							!new[] {"count"}.Any(method =>
									expr.Take(startPos).Reverse().Take(method.Length).Reverse().SequenceEqual(method)))
						{
							var nestedExpression = ParseExpression(parameter, expressions, expr.Substring(startPos + 1, i - startPos - 1), casing);

							// The key is "@" plus the dictionary size, and every entry is added
							// once and never removed, so keys stay unique across nesting levels.
							// For example, a third nested result gets "@2".
							var exprKey = "@" + expressions.Count.AsInvariant();
							expressions.Add(exprKey, nestedExpression);
							expr = (startPos > 0 ? expr.Substring(0, startPos) : string.Empty) +
							       exprKey +
							       (i < expr.Length - 1 ? expr.Substring(i + 1) : string.Empty);
							// The string has changed, so the scan restarts from index 0. Positions
							// on the stack are still valid because only the text after the popped
							// start was rewritten.
							patternChanged = true;
							break;
						}
					}
				}
			}

			// Check for uneven paratheses to avoid incorrect expressions
			if (parenthesisStartStack.Count > 0)
			{
				throw new InvalidExpressionException(new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_parantheses_uneven, originalExpression));
			}

			// Only top-level and/or tokens remain after the loop, because every parenthesised
			// group is now an "@n" key.
			return ParseConditionalExpression(parameter, expressions, SplitConditionalExpression(expr).ToList(), casing);
		}

		private Expression ParseConditionalExpression(ParameterExpression parameter, IDictionary<string, Expression> expressions, IList<string> expressionEntries, CaseComparator casing)
		{
			// Parse out comparison expressions

			var conditionalExpression = new List<object>();
			var comparisonExpression = new List<string>();

			bool hasSubPropertyCalls;
			foreach (var token in expressionEntries)
			{
				if (IsConditionalOperator(token))
				{
					conditionalExpression.Add(comparisonExpression.ToList());
					conditionalExpression.Add(token);
					comparisonExpression.Clear();
				}
				else
				{
					comparisonExpression.Add(token);
				}
			}
			if (comparisonExpression.Count > 0)
				conditionalExpression.Add(comparisonExpression.ToList());

			// A valid sequence is comparison, operator, comparison, and so on, which always has an
			// odd length. An empty input gives zero entries and is rejected here.
			if (conditionalExpression.Count%2 != 1)
			{
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_conditional_expression, ExpressionEntriesToString(expressionEntries)));
			}

			// Parse out conditional expression sections
			var conditionalOperators = new[]
			{
				ConditionalOperator.And,
				ConditionalOperator.Or
			};
			var opIndex = 0;
			while (true)
			{
				// The last "and" is taken first, and all "and"s are reduced before any "or", which
				// gives "and" the higher precedence. Entries alternate as comparison, operator,
				// comparison, so a real operator always sits at an odd index.
				var i = conditionalExpression.FindLastIndex(x =>
				{
					var s = x as string;
					return s != null && IsOperator(s, conditionalOperators[opIndex]);
				});
				if (i == -1)
				{
					opIndex++;
					if (opIndex >= conditionalOperators.Length)
						break;
					continue;
				}

				if (i%2 != 1)
				{
					throw new InvalidExpressionException(
						new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_conditional_subexpression, ExpressionEntriesToString(expressionEntries)));
				}

				// Create comparison expression

				// Parse out left comparison expression
				bool leftHasSubPropertyCalls;
				var leftExpression = CreateComparisonExpression(parameter, expressions, (List<string>)conditionalExpression[i - 1], casing, out leftHasSubPropertyCalls);

				// Parse out right comparison expression
				bool rightHasSubPropertyCalls;
				var rightExpression = CreateComparisonExpression(parameter, expressions, (List<string>)conditionalExpression[i + 1], casing, out rightHasSubPropertyCalls);
				// When the left side needs null guards and the right does not, the two sides are
				// swapped. AndAlso/OrElse then evaluate the unguarded comparison first.
				if (leftHasSubPropertyCalls && !rightHasSubPropertyCalls)
				{
					var tempExpression = leftExpression;
					leftExpression = rightExpression;
					rightExpression = tempExpression;
				}

				// Create compound expression
				var expression = CreateConditionalExpression(GetConditionalOperator((string)conditionalExpression[i]),
					leftExpression,
					rightExpression);
				var key = "@" + expressions.Count.AsInvariant();
				expressions.Add(key, expression);

				// The three entries (left, operator, right) collapse into one "@n" entry, so the
				// list keeps its odd length. The right entry is removed before the left, so index
				// i - 1 is still correct when it is removed.
				conditionalExpression[i] = new List<string>
				{
					key
				};
				conditionalExpression.RemoveAt(i + 1);
				conditionalExpression.RemoveAt(i - 1);
			}

			// Create comparison expression

			return CreateComparisonExpression(parameter, expressions, (List<string>)conditionalExpression[0], casing, out hasSubPropertyCalls);
		}

		private static IEnumerable<string> SplitConditionalExpression(string expr)
		{
			char delimiter = ' ';
			expr = expr.Trim();
			var exprPart = string.Empty;
			for (var i = 0; i < expr.Length; i++)
			{
				// A backslash only escapes another backslash or a quote; in those cases the next
				// character is kept and the backslash is dropped. A lone backslash at the very end
				// of the text reads past its end and throws.
				if (expr[i] == '\\')
				{
					if (expr[i + 1] == '\\' ||
						expr[i + 1] == '\'')
					{
						exprPart = exprPart + (expr[i + 1]);
						i++;
					}
				}
				else if (expr[i] == '\'')
				{
					exprPart = exprPart + (expr[i]);
					// The first character of a token being a quote opens a quoted token, so spaces
					// inside it are kept rather than splitting the token.
					if (exprPart.Length == 1)
						delimiter = expr[i];
					else
					{
						// A closing quote must belong to a token that started with a quote, and
						// must be followed by a space or the end of the text. For example, "'a'b"
						// is rejected.
						if (delimiter == ' ' ||
							(i < expr.Length - 1 &&
							expr[i + 1] != ' '))
						{
							throw new InvalidExpressionException(
								new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_parse_failed, expr));
						}
						yield return exprPart;
						exprPart = string.Empty;
						delimiter = ' ';
					}
				}
				else if (expr[i] == ' ')
				{
					// Runs of spaces outside quotes produce no empty tokens.
					if (exprPart.Length != 0)
					{
						if (delimiter == ' ')
						{
							yield return exprPart;
							exprPart = string.Empty;
						}
						else
						{
							exprPart = exprPart + (expr[i]);
						}
					}
				}
				else
				{
					exprPart = exprPart + (expr[i]);
				}
			}
			if (exprPart.Length > 0)
				yield return exprPart;
		}

		internal static BinaryExpression CreateConditionalExpression(ConditionalOperator op, Expression leftExpression, Expression rightExpression)
		{
			return _conditionalExpressions[op](leftExpression, rightExpression);
		}

		private Expression CreateComparisonExpression(ParameterExpression parameter, IDictionary<string, Expression> expressions, IList<string> comparisonExpressionEntries, CaseComparator casing, out bool hasSubPropertyCalls)
		{
			hasSubPropertyCalls = false;

			// Handle singular element
			if (comparisonExpressionEntries.Count == 1 && comparisonExpressionEntries[0].StartsWith("@", StringComparison.CurrentCulture))
				return expressions[comparisonExpressionEntries[0]];

			//Verify is not either singular or plural, if not singular or plural it is an error.
			if (comparisonExpressionEntries.Count != 3)
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_comparison_not_three_elements, ExpressionEntriesToString(comparisonExpressionEntries)));
			if (!IsComparisonOperator(comparisonExpressionEntries[1]))
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_unsupported_comparison_operator, ExpressionEntriesToString(comparisonExpressionEntries)));

			// A custom property comparison takes its own path and skips the type checks and null
			// guards below.
			if (IsCustomProperty(comparisonExpressionEntries[0], parameter))
			{
				return CreateCustomPropertyExpression(comparisonExpressionEntries, parameter);                
			}

			// Create left side of comparison
			Type propertyType;
			bool leftHasSubPropertyCalls;
			var left = CreatePropertyExpression(parameter, comparisonExpressionEntries[0], out propertyType, out leftHasSubPropertyCalls, false);
			// Create right side of comparison
			Type rightPropertyType;
			bool rightHasSubPropertyCalls;
			// The right side is first tried as a property path. If no property matches, right
			// stays null and is later parsed as a constant of the left side's type.
			var right = CreatePropertyExpression(parameter, comparisonExpressionEntries[2], out rightPropertyType, out rightHasSubPropertyCalls, false);

			hasSubPropertyCalls = leftHasSubPropertyCalls || rightHasSubPropertyCalls;

			// If both left and right have property types and they don't match, there is a type error
			if (propertyType != null && rightPropertyType != null && propertyType != rightPropertyType)
			{
				throw new InvalidExpressionException(
					new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_property_type_mismatch, propertyType.FullName,
							rightPropertyType.FullName));
			}

			// A path that crosses a collection cannot be built as a plain member chain, so it
			// becomes nested Any calls, and the filter matches when any item fits.
			if (left == null && ShouldCreateAnyExpression(parameter.Type, comparisonExpressionEntries[0]))
			{
				// The constant is built lazily because its type is only known once the Any chain
				// reaches the item type.
				var rightFunc = new Func<Type, Expression>(type => right ?? CreateConstantExpression(comparisonExpressionEntries[2], type));

				return CreateAnyExpression(parameter, comparisonExpressionEntries, rightFunc);
			}

			if (left == null)
			{
				if (comparisonExpressionEntries[0].StartsWith("count(", StringComparison.OrdinalIgnoreCase))
				{
					// Extract the property name between the parentheses of count(...)
					var propPos = comparisonExpressionEntries[0].IndexOf('(') + 1;
					var propLen = comparisonExpressionEntries[0].LastIndexOf(')');

					var countPropName = comparisonExpressionEntries[0].Substring(propPos, propLen - propPos);

					left = CreatePropertyExpression(parameter, countPropName, out leftHasSubPropertyCalls, false);

					left = Expression.Call(
						typeof(Enumerable)
							.GetMethods(BindingFlags.Public | BindingFlags.Static)
							.Where(
								f =>
									f.Name == "Count" && f.GetParameters().Count() == 1)
							.First()
							.MakeGenericMethod(new[] { left.Type.GetGenericArguments()[0] }), left);
					propertyType = left.Type;
				}
				else
				{
					leftHasSubPropertyCalls = false;
					// With no property on the left, the left token is treated as a constant typed
					// like the right property, which allows forms such as "'x' eq name".
					left = CreateConstantExpression(comparisonExpressionEntries[0], rightPropertyType);
				}
			}

			// Create comparison expression operator
			var op = GetComparisonOperator(comparisonExpressionEntries[1]);

			//Create right (constant) party of comparison
			if (right == null)
			{
				rightHasSubPropertyCalls = false;

				var val = comparisonExpressionEntries[2];

				// If the node is a part of a cluster and
				// if the operator is like, starts with, or ends with (a fast property index based search)
				// then we must escape any '\' characters, and, unless the property is userId or userDirectory,
				// any '_' or '%' characters, as these are special characters in a SQL Like statement.

				if (!_nodeConfig.SingleNodeOnly.Value)
				{
					if (op == ComparisonOperator.So || op == ComparisonOperator.Sw || op == ComparisonOperator.Ew)
					{	// Perform both of these replaces when working with the Like operators
						// Backslashes are doubled first; otherwise the backslashes added for '_'
						// and '%' would be doubled as well.
						val = val.Replace("\\", "\\\\");
						if (!comparisonExpressionEntries[0].Equals("userId") && !comparisonExpressionEntries[0].Equals("userDirectory"))
						{
							val = val.Replace("_", "\\_").Replace("%", "\\%");
						}
					}
				}

				right = CreateConstantExpression(val, propertyType);
			}

			// Create comparison expression
			var comparisonExpr = CreateComparisonExpression(op, left, right, casing);

			// Paths of two or more segments get a guard, so "a.b.c eq 1" becomes a != null && a.b
			// != null && comparison.
			if (leftHasSubPropertyCalls)
			{
				comparisonExpr = CreateConditionalExpression(ConditionalOperator.And, CreateNullCheckForSubExpression(left), comparisonExpr);
			}

			if (rightHasSubPropertyCalls)
			{
				comparisonExpr = CreateConditionalExpression(ConditionalOperator.And, CreateNullCheckForSubExpression(right), comparisonExpr);
			}

			return comparisonExpr;
		}

		private Expression CreateNullCheckForSubExpression(Expression expression)
		{
			Expression nullCheckExpr = null;
			var memberExpression = expression as MemberExpression;
			if (memberExpression == null)
			{
				if (expression is UnaryExpression)
				{
					// An enum member is wrapped in a Convert node, and the guard is built from the
					// member underneath it.
					memberExpression = (MemberExpression)((UnaryExpression)expression).Operand;
				}
				else
				{
					throw new InvalidExpressionException(
						new LocalizedResource(() => "Invalid expression type for expression: '{0}'", expression.ToString()));
				}
			}
			while (memberExpression != null)
			{
				var nullCheck =
					CreateComparisonExpression(
						ComparisonOperator.Ne,
						memberExpression.Expression,
						CreateConstantExpression("null", memberExpression.Expression.Type), CaseComparator.Lower);

				// Each new check is placed in front of the earlier ones, so the outermost object
				// is tested first. The loop ends at the parameter, which is not a
				// MemberExpression.
				nullCheckExpr = nullCheckExpr != null ? CreateConditionalExpression(ConditionalOperator.And, nullCheck, nullCheckExpr) : nullCheck;
				memberExpression = memberExpression.Expression as MemberExpression;
			}

			return nullCheckExpr;
		}

		internal Expression CreateComparisonExpression(ComparisonOperator op, Expression leftExpression, Expression rightExpression, CaseComparator casing)
		{
			switch (op)
			{
				case ComparisonOperator.Eq:
				case ComparisonOperator.Ne:
				case ComparisonOperator.Sw:
				case ComparisonOperator.Ew:
				case ComparisonOperator.So:
					// The string operators need casing; for any other operator the lookup throws
					// if the operator is missing from the table.
					return _caseComparisonExpressions[op](leftExpression, rightExpression, casing);
				default:
					return _comparisonExpressions[op](leftExpression, rightExpression);
			}
		}

		private Expression CreateAnyExpression(Expression parameter, IList<string> comparisonExpressionEntries, Func<Type, Expression> right)
		{
			return CreateAnyExpression(parameter, comparisonExpressionEntries[0].Split('.'), comparisonExpressionEntries, right);
		}

		private Expression CreateAnyExpression(Expression source, IEnumerable<string> parts, IList<string> comparisonExpressionEntries, Func<Type, Expression> right)
		{
			var propertyIdentifier = parts.First();
			propertyIdentifier = ModelRegistry.IsModelType(source.Type) ? ModelRegistry.LookupPropertyName(source.Type, propertyIdentifier) : propertyIdentifier;

			var propertyInfo = source.Type.IsInterface ? ReflectionSupport.GetProperty(source.Type, propertyIdentifier) : source.Type.GetProperty(propertyIdentifier);
			var sourceType = propertyInfo.PropertyType;
			// A string is IEnumerable of char, but it is treated as a scalar here, not as a
			// collection.
			if (sourceType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(sourceType))
			{
				// The item type is the first generic argument, so a non-generic collection has
				// none and throws here.
				var subSourceType = sourceType.GetGenericArguments().First();
				var subSource = Expression.Parameter(subSourceType);
				var anyMethod = typeof(Enumerable).GetMethods(BindingFlags.Static | BindingFlags.Public).Where(f => f.Name == "Any")
					.Where(f => f.GetParameters().Count() == 2)
					.Single()
					.MakeGenericMethod(new[] { subSourceType });
				if (parts.Count() == 1)
				{
					return Expression.Call(anyMethod, Expression.Property(source, propertyInfo),
						Expression.Lambda(
							CreateComparisonExpression(GetComparisonOperator(comparisonExpressionEntries[1]), subSource,
								right(subSourceType),
								CaseComparator.Lower),
							subSource));
				}
				return Expression.Call(anyMethod, Expression.Property(source, propertyInfo),
						Expression.Lambda(
							CreateAnyExpression(subSource, parts.Skip(1), comparisonExpressionEntries, right), subSource));
			}
			if (parts.Count() == 1)
			{
				// Leaf comparisons inside Any always use lower casing, whatever casing the caller
				// asked for.
				return CreateComparisonExpression(GetComparisonOperator(comparisonExpressionEntries[1]), GetMemberAccessExpression(source, propertyInfo), right(propertyInfo.PropertyType), CaseComparator.Lower);
			}
			return CreateAnyExpression(Expression.Property(source, propertyInfo), parts.Skip(1), comparisonExpressionEntries, right);
		}

		private bool ShouldCreateAnyExpression(Type sourceType, string propertyIdentifier)
		{
			// This returns true as soon as any segment of the path is a non-string collection. An
			// unknown segment ends the search with false.
			var parts = propertyIdentifier.Split('.');
			foreach (var part in parts)
			{
				var propertyName = part;
				propertyName = ModelRegistry.IsModelType(sourceType) ? ModelRegistry.LookupPropertyName(sourceType, propertyName) : propertyName;
				var propertyInfo = sourceType.IsInterface ? ReflectionSupport.GetProperty(sourceType, propertyName) : sourceType.GetProperty(propertyName);
				if (propertyInfo == null) return false;
				var prop = propertyInfo.PropertyType;
				if (prop != typeof(string) && typeof(IEnumerable).IsAssignableFrom(prop)) return true;
				sourceType = prop;
			}
			return false;
		}

		private Expression CreatePropertyExpression(ParameterExpression parameter, string propertyName, out bool isSubPropertyCall, bool addNullChecks)
		{
			Type propertyType;
			return CreatePropertyExpression(parameter, propertyName, out propertyType, out isSubPropertyCall, addNullChecks);
		}

		private Expression CreatePropertyExpression(Expression parameter, string propertyName, out Type propertyType, out bool isSubPropertyCall, bool addNullChecks)
		{
			var recursions = 0;
			// The path is reversed so the recursion builds the innermost member (the first
			// segment) first. For example, "User.Name" becomes ["Name", "User"].
			var propertyNames = Enumerable.Reverse(propertyName.Split('.')).ToList();
			var expression = CreatePropertyExpressionRecursive(parameter, propertyNames, ref recursions);
			var unaryExpression = expression as UnaryExpression;
			propertyType = expression != null ? (unaryExpression != null ? unaryExpression.Operand : expression).Type : null;
			// The counter is incremented once per segment, so a value above 1 means the path has
			// at least two parts.
			isSubPropertyCall = recursions > 1;
			return addNullChecks && expression != null && propertyType != null ? WrapInNullCheckExpression(expression, propertyType) : expression;
		}

		private Expression CreatePropertyExpressionRecursive(Expression parameter, IList<string> propertyNameSplit, ref int recursions)
		{
			recursions++;
			if (!propertyNameSplit.Any())
				return null;
			return
				CreateMethodCallExpressionFinal(
					propertyNameSplit.Count > 1
						? CreatePropertyExpressionRecursive(parameter, propertyNameSplit.Skip(1).ToList(), ref recursions)
						: parameter, propertyNameSplit[0]);
		}

		private Expression CreateMethodCallExpressionFinal(Expression parameter, string propertyName)
		{
			// A missing intermediate property turns the whole chain into null, not into an error.
			if (parameter == null)
				return null;

			// Determine the property name, if the current parameter type is a model then we should use that to further resolve the correct property name.
			propertyName = ModelRegistry.IsModelType(parameter.Type) ? ModelRegistry.LookupPropertyName(parameter.Type, propertyName) : propertyName;

			var propertyInfo = parameter.Type.IsInterface
				? ReflectionSupport.GetProperty(parameter.Type, propertyName, BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.IgnoreCase)
				: parameter.Type.GetProperty(
					propertyName,
					BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.IgnoreCase);
			return GetMemberAccessExpression(parameter, propertyInfo);
		}

		private static Expression GetMemberAccessExpression(Expression parameter, PropertyInfo property)
		{
			var member = property != null ? Expression.MakeMemberAccess(parameter, property) : null;
			// An enum member is compared through its underlying integer type, and constants are
			// converted the same way in CreateConstantExpression.
			return member != null && member.Type.IsEnum ? Expression.Convert(member, member.Type.GetEnumUnderlyingType()) : member;
		}

		internal static Expression CreateConstantExpression(string value, Type propertyType)
		{
			object t;
			if (propertyType != null)
			{
				//"null" constant for nullable types	
				if (propertyType.IsNullable() && value == "null")
					return _nullConstant;

				// Strings and chars should be wrapped in ' '
				if (propertyType == typeof(char) || propertyType == typeof(string) || propertyType == typeof(string[]) || propertyType == typeof(DateTime))
				{
					if (value.Length < 2 || value[0] != '\'' || value[value.Length - 1] != '\'')
						throw new InvalidExpressionException(
							new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_constant_missing_quote,
								propertyType.Name, value));

					value = value.Substring(1, value.Length - 2);
				}

				// Attempt to convert value to the specified type
				if (!Garvovex.Sense.Common.Converter.TryConvertValue(value, propertyType, out t))
				{
					throw new InvalidExpressionException(
						new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_constant_type_conversion_failed,
							propertyType.Name, value));
				}

				// Convert enum to its underlying type
				if (propertyType.IsEnum)
					t = t.CastTo(propertyType.GetEnumUnderlyingType());
			}
			else
			{
				// A constant without a known type is a quoted string, or otherwise whatever the
				// converter infers from the raw text.
				if (value.Length > 1 && value[0] == '\'' && value[value.Length - 1] == '\'')
				{
					if (!Garvovex.Sense.Common.Converter.TryConvertValue(value.Substring(1, value.Length - 2), typeof(string), out t))
					{
						throw new InvalidExpressionException(
							new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_constant_string_conversion_failed, value));
					}
				}
				else if (!Garvovex.Sense.Common.Converter.TryConvertValue(value, out t, true))
				{
					throw new InvalidExpressionException(
						new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_constant_conversion_failed, value));
				}
			}

			return Expression.Constant(t);
		}

		public static Expression CreateIndexExpression<T>(PropertyInfo indexerProperty, int index) where T : ICollection
		{
			return CreateIndexExpression(CreateParameterExpression<T>(), indexerProperty, index);
		}

		public static Expression CreateIndexExpression(Expression parameterExpression, PropertyInfo indexerProperty, int index)
		{
			// Negative indices are rejected here, before the index expression is built.
			if (index < 0)
				throw new ArgumentException("Value must be zero or greater.", nameof(index));
			return Expression.MakeIndex(parameterExpression, indexerProperty, new[] { Expression.Constant(index) });
		}

		#endregion Create expression from filter

		#region Comparison operators

		private static readonly MethodInfo _equalsMethod = typeof(string).GetMethod("Equals", new[] { typeof(string) });
		private static readonly MethodInfo _startsWithMethod = typeof(string).GetMethod("StartsWith", new[] { typeof(string) });
		private static readonly MethodInfo _endsWithMethod = typeof(string).GetMethod("EndsWith", new[] { typeof(string) });
		private static readonly MethodInfo _containsMethod = typeof(string).GetMethod("Contains", new[] { typeof(string) });
		private static readonly MethodInfo _toUpperMethod = typeof(string).GetMethod("ToUpper", Type.EmptyTypes);
		private static readonly MethodInfo _toLowerMethod = typeof(string).GetMethod("ToLower", Type.EmptyTypes);
		private static readonly ConstantExpression _nullConstant = Expression.Constant(null);
		/// <summary>
		/// This is the two-argument Any overload (source and predicate), closed over
		/// CustomPropertyValue.
		/// </summary>
		private static readonly MethodInfo _customPropertyAnyMethod =
			typeof(Enumerable)
				.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(f => f.Name == "Any")
				.Where(f => f.GetParameters().Length == 2)
				.Single()
				.MakeGenericMethod(typeof(CustomPropertyValue));
		private static readonly MethodInfo _enumerableContainsMethod =
			typeof (Enumerable).GetMethods()
				.First(mi => mi.Name == "Contains" && mi.GetParameters().Length == 2)
				.MakeGenericMethod(typeof (string));

		private delegate BinaryExpression BinaryExpressionDelegate(Expression left, Expression right);
		private delegate BinaryExpression CaseBinaryExpressionDelegate(Expression left, Expression right, CaseComparator casing);
		private delegate Expression CaseExpressionDelegate(Expression left, Expression right, CaseComparator casing);
		private delegate Expression ExpressionDelegate(Expression left, Expression right);

		private static readonly IDictionary<ComparisonOperator, BinaryExpressionDelegate > _comparisonExpressions = new Dictionary<ComparisonOperator, BinaryExpressionDelegate>
		{
			{ComparisonOperator.Gt, Expression.GreaterThan},
			{ComparisonOperator.Ge, Expression.GreaterThanOrEqual},
			{ComparisonOperator.Lt, Expression.LessThan},
			{ComparisonOperator.Le, Expression.LessThanOrEqual}
		};

		private readonly IDictionary<ComparisonOperator, CaseExpressionDelegate> _caseComparisonExpressions;

		private static readonly IDictionary<ConditionalOperator, BinaryExpressionDelegate> _conditionalExpressions = new Dictionary<ConditionalOperator, BinaryExpressionDelegate>
		{
			{ConditionalOperator.And, Expression.AndAlso},
			{ConditionalOperator.Or, Expression.OrElse}
		};

		private Expression CreateEqualsExpression(Expression left, Expression right, CaseComparator casing)
		{
			//Check for identical string types. 
			if (left.Type == typeof(string) && right.Type == typeof(string))
			{
				return CreateStringComparisonExpression(left, right, _equalsMethod, casing);
			}
			// An eq comparison between a string array and a string becomes a membership test, and
			// it is case-sensitive because casing is not applied.
			if (left.Type == typeof(string[]) && right.Type == typeof(string))
			{
				return Expression.Call(_enumerableContainsMethod, left, right);
			}

			return Expression.Equal(left, right);
		}

		private Expression CreateNotEqualsExpression(Expression left, Expression right, CaseComparator casing)
		{
			//Check for identical string types. 
			if (left.Type == typeof(string) && right.Type == typeof(string))
			{
				return CreateStringComparisonExpression(left, right, _equalsMethod, casing, true);
			}

			return Expression.NotEqual(left, right);
		}

		private Expression CreateStartsWithExpression(Expression left, Expression right, CaseComparator casing)
		{
			return CreateStringComparisonExpression(left, right, _startsWithMethod, casing);
		}

		private Expression CreateEndsWithExpression(Expression left, Expression right, CaseComparator casing)
		{
			return CreateStringComparisonExpression(left, right, _endsWithMethod, casing);
		}

		private Expression CreateContainsExpression(Expression left, Expression right, CaseComparator casing)
		{
			return CreateStringComparisonExpression(left, right, _containsMethod, casing);
		}

		private static bool IsMemberAccess(Expression expression, string member)
		{
			return (expression as MemberExpression)?.Member.Name.Equals(member) ?? false;
		}

		/// <summary>
		/// Create a expression tree comparing two strings.
		/// </summary>
		/// <param name="left">The expression that yields the left string in the comparison, likely a member expression for some property.</param>
		/// <param name="right">The expression that yields the right string in the comparison, likely a constant string.</param>
		/// <param name="stringComparisonMethod">The comparison method that performs the string comparison</param>
		/// <param name="casing">The casing that the comparison should have</param>
		/// <param name="negate">Set to true to negate the result of the comparison.</param>
		/// <returns>A expression tree representing the method performing a comparison of the left and the right string.</returns>
		private Expression CreateStringComparisonExpression(Expression left, Expression right, MethodInfo stringComparisonMethod, CaseComparator casing, bool negate = false)
		{
			if (left.Type != typeof(string)) throw new ArgumentException("The value must be a string", nameof(left));
			if (right.Type != typeof(string)) throw new ArgumentException("The value must be a string", nameof(right));

			var culture = CultureInfo.CurrentCulture;
			var legacyCasing = _nodeConfig.AppConfig.UseLegacyExpressionCasingBehavior.Value;
			if (!legacyCasing)
			{
				// When legacy casing is off, UserDirectory compares in upper case and UserId in
				// lower case, both with the invariant culture. Setting legacyCasing lets their
				// constants be case-folded once, here, rather than on every item.
				if (IsMemberAccess(left, nameof(User.UserDirectory)) || IsMemberAccess(right, nameof(User.UserDirectory)))
				{
					casing = CaseComparator.Upper;
					culture = CultureInfo.InvariantCulture;
					legacyCasing = true;
				}

				if (IsMemberAccess(left, nameof(User.UserId)) || IsMemberAccess(right, nameof(User.UserId)))
				{
					casing = CaseComparator.Lower;
					culture = CultureInfo.InvariantCulture;
					legacyCasing = true;
				}
			}

			if (casing == CaseComparator.Lower)
			{
				// Both sides are changed to the same case, so the comparison does not depend on
				// the casing of the data.
				left = ToLowercase(left, culture, legacyCasing);
				right = ToLowercase(right, culture, legacyCasing);
			}
			else
			{
				left = ToUppercase(left, culture, legacyCasing);
				right = ToUppercase(right, culture, legacyCasing);
			}

			if (negate)
			{
				if (stringComparisonMethod.Equals(_equalsMethod))
					return Expression.NotEqual(left, right);
				return Expression.Not(
					Expression.Call(
						left,
						stringComparisonMethod,
						right));
			}

			return Expression.Call(
				left,
				stringComparisonMethod,
				right);
		}

		private Expression ToLowercase(Expression expression, CultureInfo culture, bool legacyCasing)
		{
			// Only a constant can be case-folded ahead of time, with the given culture. Any other
			// expression gets a parameterless ToLower call on each evaluation, using the current
			// culture when it runs.
			if (legacyCasing && expression is ConstantExpression)
			{
				expression = Expression.Constant(((string)((ConstantExpression)expression).Value).ToLower(culture));
			}
			else
			{
				expression = Expression.Call(expression, _toLowerMethod);
			}

			return expression;
		}

		private Expression ToUppercase(Expression expression, CultureInfo culture, bool legacyCasing)
		{
			if (legacyCasing && expression is ConstantExpression)
			{
				expression = Expression.Constant(((string)((ConstantExpression)expression).Value).ToUpper(culture));
			}
			else
			{
				expression = Expression.Call(expression, _toUpperMethod);
			}

			return expression;
		}
		#endregion Comparison operators   

		#region Custom properties

		private static bool IsCustomProperty(string value, Expression parameter)
		{
			return value.StartsWith(ModelRegistry.CustomPropertyIdentificationChar, StringComparison.CurrentCulture) && ModelRegistry.IsModelType(parameter.Type) && parameter.Type.GetInterfaces().Contains(typeof(ICustomPropertiesObject));
		}

		public Expression CreateCustomPropertyExpression(IList<string> comparisonExpressionEntries, ParameterExpression parameter)
		{
			//create expression from parameter.CustomProperties.Any(f => f.Definition.Name == customPropertyName && f.Value == value)
			var customAnyExpression = Expression.Call(_customPropertyAnyMethod, Expression.Property(parameter, ModelRegistry.CustomPropertiesProperty), CustomPropertyValueExpression(comparisonExpressionEntries[0], comparisonExpressionEntries[1], comparisonExpressionEntries[2]));
			// "ne" is built as "no custom property of that name has that value", not as "some
			// value differs".
			if (comparisonExpressionEntries[1] == "ne")
			{
				//is a not equals expression -> make custom prop Any expression into a not expression.
				return Expression.Not(customAnyExpression);
			}
			return customAnyExpression;
		}        
		public Expression<Func<CustomPropertyValue, bool>> CustomPropertyValueExpression(string customPropertyName, string op, string value)
		{
			// Quotes are only removed when something lies between them, so "''" is compared as a
			// literal two-character string.
			if (value.Length > 2 && value[0] == '\'' && value[value.Length - 1] == '\'')
				value = value.Substring(1, value.Length - 2);

			// The first character is the custom-property marker, and it is stripped from the name.
			customPropertyName = customPropertyName.Substring(1).ToLower(CultureInfo.CurrentCulture);
			value = value.ToLower(CultureInfo.CurrentCulture);
			switch (op)
			{
				case "eq":
				case "ne":
					return f => f.Definition.Name.ToLower() == customPropertyName && f.Value.ToLower() == value;
				case "sw":
					return f => f.Definition.Name.ToLower() == customPropertyName && f.Value.ToLower().StartsWith(value);
				case "ew":
					return f => f.Definition.Name.ToLower() == customPropertyName && f.Value.ToLower().EndsWith(value);
				case "so":
					return f => f.Definition.Name.ToLower() == customPropertyName && f.Value.ToLower().Contains(value);
				default:
					throw new InvalidExpressionException(
						new LocalizedResource(() => Localization.QRS.repository_core_expressions_expressionbuilder_invalid_comparison_operator, op));
			}
		}

		private static string ExpressionEntriesToString(IEnumerable<string> comparisonExpressionEntries)
		{
			return comparisonExpressionEntries.Aggregate(string.Empty, (x,
				y) => x + " " + y).Trim();
		}

		#endregion Custom properties

		#region Null-check

		private Expression WrapInNullCheckExpression(Expression expression, Type propertyType)
		{
			// Get the default value of the property type
			var defaultValue = propertyType.IsValueType
				? Activator.CreateInstance(propertyType) : null;

			return WrapInNullCheckExpression(expression, expression, propertyType, defaultValue);
		}

		/// <summary>
		/// Wraps an expression in an expression to check for null.
		/// </summary>
		/// <param name="node">
		/// The expression to check.
		/// </param>
		/// <param name="expressionToReturn">
		/// The condition, if the node of is not null, to performs the null check.
		/// </param>
		/// <param name="propertyType">
		/// The type of the returning expression and if the node is null the type of the default value.
		/// </param>
		/// <param name="defaultValue">
		/// The default value of type propertyType.
		/// </param>
		/// <returns>
		/// The resulting expression.
		/// </returns>
		private Expression WrapInNullCheckExpression(Expression node, Expression expressionToReturn, Type propertyType, object defaultValue)
		{
			var memberExpression = node as MemberExpression;
			if (memberExpression == null)
			{
				var unaryExpression = node as UnaryExpression;
				// An enum member reached through Convert to int gets a default of 0 typed as int,
				// so the conditional's branches share one type.
				if (unaryExpression != null && unaryExpression.Operand.Type.IsEnum && unaryExpression.Type == typeof(int))
				{
					memberExpression = unaryExpression.Operand as MemberExpression;
					propertyType = typeof(int);
					defaultValue = 0;
				}
			}

			if (memberExpression == null)
				return expressionToReturn;

			// The condition 'node != null ? expressionToReturn : default(propertyType)'
			expressionToReturn =
				Expression.Condition(
					Expression.ReferenceNotEqual(memberExpression.Expression, Expression.Constant(null)),
					expressionToReturn, Expression.Constant(defaultValue, propertyType));

			// If the left node is also a member expression a null-check should also be made on that property.
			var subMemberExpression = memberExpression.Expression as MemberExpression;

			return subMemberExpression == null ? expressionToReturn : WrapInNullCheckExpression(subMemberExpression, expressionToReturn, propertyType, defaultValue);
		}

		#endregion Null-check

		#region Property access detection

		/// <summary>
		/// Gets the type and name of all property access expressions in the indicated expression.
		/// </summary>
		/// <param name="expression">The expression to inspect</param>
		/// <returns>The type and name all property access expressions in the indicated expression</returns>
		public IEnumerable<Tuple<Type, string>> GetPropertyReferences(Expression expression)
		{
			return InnerGetPropertyReferences(expression).Distinct().ToArray();
		}


		private static IEnumerable<Tuple<Type, string>> InnerGetPropertyReferences(Expression expression)
		{
			if (expression == null || expression is ConstantExpression || expression is ParameterExpression)
			{
				return Enumerable.Empty<Tuple<Type, string>>();
			}

			var unaryExpression = expression as UnaryExpression;
			if (unaryExpression != null)
			{
				return InnerGetPropertyReferences(unaryExpression.Operand);
			}

			var binaryExpression = expression as BinaryExpression;
			if (binaryExpression != null)
			{
				return InnerGetPropertyReferences(binaryExpression.Left).Concat(InnerGetPropertyReferences(binaryExpression.Right));
			}

			var memberExpression = expression as MemberExpression;
			if (memberExpression != null)
			{
				// Each member in a chain is reported with its declaring type. For x.User.Name this
				// gives both (UserType, "Name") and (XType, "User").
				return new[] { Tuple.Create(memberExpression.Member.DeclaringType, memberExpression.Member.Name) }.Concat(InnerGetPropertyReferences(memberExpression.Expression));
			}

			var lambdaExpression = expression as LambdaExpression;
			if (lambdaExpression != null)
			{
				return InnerGetPropertyReferences(lambdaExpression.Body);
			}

			var methodCallExpression = expression as MethodCallExpression;
			if (methodCallExpression != null)
			{
				return InnerGetPropertyReferences(methodCallExpression.Object).Concat(methodCallExpression.Arguments.SelectMany(InnerGetPropertyReferences));
			}

			var conditionalExpression = expression as ConditionalExpression;
			if (conditionalExpression != null)
			{
				return InnerGetPropertyReferences(conditionalExpression.Test).Concat(InnerGetPropertyReferences(conditionalExpression.IfTrue)).Concat(InnerGetPropertyReferences(conditionalExpression.IfFalse));
			}

			var newExpression = expression as NewExpression;
			if (newExpression != null)
			{
				return newExpression.Arguments.SelectMany(InnerGetPropertyReferences);
			}

			var newArrayExpression = expression as NewArrayExpression;
			if (newArrayExpression != null)
			{
				return newArrayExpression.Expressions.SelectMany(InnerGetPropertyReferences);
			}

			var listInitializationExpression = expression as ListInitExpression;
			if (listInitializationExpression != null)
			{
				return InnerGetPropertyReferences(listInitializationExpression.NewExpression).Concat(listInitializationExpression.Initializers.SelectMany(init => init.Arguments).SelectMany(InnerGetPropertyReferences));
			}

			var memberInitializationExpression = expression as MemberInitExpression;
			if (memberInitializationExpression != null)
			{
				return InnerGetPropertyReferences(memberInitializationExpression.NewExpression).Concat(memberInitializationExpression.Bindings.SelectMany(GetMemberBindingExpressions).SelectMany(InnerGetPropertyReferences));
			}

			var typeBinaryExpression = expression as TypeBinaryExpression;
			if (typeBinaryExpression != null)
			{
				return InnerGetPropertyReferences(typeBinaryExpression.Expression);
			}

			// Node types not listed above, such as invocation or index nodes, are not supported
			// and throw here.
			throw new ArgumentException(Format.AsInvariant($"Unsupported expression type {expression.GetType()}: {expression}"), nameof(expression));
		}
		private static IEnumerable<Expression> GetMemberBindingExpressions(MemberBinding memberBinding)
		{
			var assignment = memberBinding as MemberAssignment;
			if (assignment != null)
			{
				return new[] { assignment.Expression };
			}

			var listBinding = memberBinding as MemberListBinding;
			if (listBinding != null)
			{
				return listBinding.Initializers.SelectMany(init => init.Arguments);
			}

			var memberMemberBinding = memberBinding as MemberMemberBinding;
			if (memberMemberBinding != null)
			{
				return memberMemberBinding.Bindings.SelectMany(GetMemberBindingExpressions);
			}

			throw new ArgumentException(Format.AsInvariant($"Unsupported member binding type {memberBinding.GetType()}: {memberBinding}"), nameof(memberBinding));
		}

		#endregion Property access detection
	}
}
