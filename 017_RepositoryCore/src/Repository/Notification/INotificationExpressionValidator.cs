/*
 * Single check that answers whether a notification filter expression is acceptable.
 */
using System.Linq.Expressions;

namespace Repository.Core.Repository.Notification
{
    public interface INotificationExpressionValidator
    {
        bool IsValidExpression(Expression e);
    }
}
