using System;
using System.Linq.Expressions;
using Lokad.Rules;

namespace Lokad.Client
{

    /// <summary>
    /// Helper methods for building rule paths
    /// </summary>
    public static class RulesPending
    {
        /// <summary>
        /// Gets the path of indentifier of the property from the expression
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <typeparam name="TProperty">The type of the property.</typeparam>
        /// <param name="prop">The prop expression.</param>
        /// <returns>path</returns>
        public static string GetPath<TTarget, TProperty>(
            Expression<Func<TTarget, TProperty>> prop)
        {
            // The argument check comes before the cast, so a null expression fails here rather
            // than deeper in.
            Enforce.Argument(() => prop);

            var exp = (LambdaExpression)prop;

            Enforce.That(exp != null, "Must be a lambda expression");
            // Only a member access body is accepted, so a lambda like x => x.A + 1 is rejected
            // here.
            Enforce.That(exp.Body.NodeType == ExpressionType.MemberAccess, "Must be member access");


            var member = (exp.Body as MemberExpression);

            if (null == member)
            {
                throw new InvalidOperationException("memberExpr");
            }

            var path = member.Member.Name;

            // The walk goes outward from the last member, so x => x.A.B yields the path composed
            // from "A" and "B".
            while (member.Expression is MemberExpression)
            {
                member = (MemberExpression)member.Expression;
                path = Scope.ComposePath(member.Member.Name, path);
            }

            return path;
        }

    }
}
