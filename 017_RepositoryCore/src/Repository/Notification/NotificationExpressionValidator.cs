/*
 * Decides whether a filter expression is acceptable for change notifications by walking it with a
 * visitor that throws on disallowed member access. Any exception, whether from the visitor's
 * checks or from relation lookups, becomes false. An expression with no member access at all is
 * also rejected.
 */
namespace Repository.Core.Repository.Notification
{
   using System;
   using System.Linq;
   using System.Linq.Expressions;

   using global::Repository.Core.Exceptions;
   using global::Repository.Domain;

   public class NotificationExpressionValidator : INotificationExpressionValidator
   {
      public bool IsValidExpression(Expression e)
      {
         var visitor = new Visitor();

         try
         {
            visitor.Visit(e);
            return visitor.VisitedMember;
         }
         catch (Exception)
         {
            return false;
         }
      }

      private class Visitor : ExpressionVisitor
      {
         public Visitor()
         {
            VisitedMember = false;
         }

         public bool VisitedMember { get; private set; }

         /// <summary>
         /// Finds the relation between the parent member's type and the grandparent expression's
         /// type. Single throws unless exactly one matches, which the caller turns into a
         /// rejection. Returns true when that relation is not a child relation.
         /// </summary>
         private static bool PreviousWasReference(MemberExpression node)
         {
            var relations = ModelRegistry.LookupRelations(
               node.Expression.Type,
               ModelRelationDirection.Left,
               ModelRelationKind.Assocation,
               ModelRelationPlurality.Single,
               ModelRelationOptionality.Mandatory
               ).ToList();

            var grandParentExpression = ((MemberExpression)node.Expression).Expression;
            var childRelation = relations.Single(rel => rel.Type == grandParentExpression.Type).IsChild;
            return !childRelation;
         }

         private static bool IsSingle(MemberExpression node)
         {
            var propertyName = node.Member.Name;
            var relations = ModelRegistry.LookupRelations(
               node.Expression.Type,
               ModelRelationDirection.Both,
               ModelRelationKind.Assocation,
               ModelRelationPlurality.Single,
               ModelRelationOptionality.Mandatory
               ).ToList();

            var relation = relations.SingleOrDefault(rel => rel.RelatedByPropertyName == propertyName);

            // A member with no matching relation counts as single; only a relation whose IsSingle
            // is false invalidates the access.
            return relation == null || relation.IsSingle;
         }

         protected override Expression VisitMember(MemberExpression node)
         {
            VisitedMember = true;

            // Depth counts the dots in the parent expression's text. For x.Stream.Owner.Name the
            // parent is x.Stream.Owner, which splits into three parts, so depth is 2.
            var depth = (node.Expression.ToString().Split('.').Length - 1);
            var prevReference = depth > 0 && PreviousWasReference(node);
            // A member two or more hops from the parameter is refused when the hop before it is a
            // reference rather than a child relation.
            if (depth > 1 & prevReference)
            {
               throw new InvalidExpressionException();
            }

            if (!IsSingle(node))
            {
               throw new InvalidExpressionException();
            }

            // Base visiting descends into the parent expression, so every member in the chain is
            // checked, outermost first.
            return base.VisitMember(node);
         }
      }
   }
}
