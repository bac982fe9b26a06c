/*
 * Describes a column comparison: MigrationCondition stores a column, an operator and a typed
 * value, and ToDbString turns the operator into its SQL comparison text.
 */
namespace Repository.Core.Migrations.Data
{
    internal class MigrationCondition<T> : IMigrationCondition
    {
        public MigrationCondition(string column, ConditionOperator @operator, T value)
        {
            Column = column;
            Operator = @operator;
            Value = value;
        }

        public string Column { get; }
        public ConditionOperator Operator { get; }

        /// <summary>
        /// Through the interface the value comes back as object, which boxes a value type T.
        /// </summary>
        object IMigrationCondition.Value => Value;
        public T Value { get; }
    }

    internal static class ConditionOperatorExtensions
    {
        public static string ToDbString(this ConditionOperator @operator)
        {
            switch (@operator)
            {
                case ConditionOperator.Equals:
                    return "=";
                case ConditionOperator.NotEquals:
                    return "<>";
                case ConditionOperator.GreaterThan:
                    return ">";
                case ConditionOperator.GreaterThanOrEquals:
                    return ">=";
                case ConditionOperator.LessThan:
                    return "<";
                case ConditionOperator.LessThanOrEquals:
                    return "<=";
                default:
                    // Any value outside the six named operators, such as an integer cast to the
                    // enum, throws instead of producing text.
                    throw new System.ArgumentOutOfRangeException(nameof(@operator));
            }
        }
    }
}
