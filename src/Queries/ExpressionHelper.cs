/*
 * Builds an untyped lambda that reads a member path, chaining one property or field access per
 * dot-separated name, e.g. "A.B" becomes x => x.A.B.
 */
using System.Linq.Expressions;

namespace Priberex.DddInfrastructure.Core.Queries;

public static class ExpressionHelper
{
    public static LambdaExpression PropertyLambdaExpression(Type type, string propertyName)
    {
        ParameterExpression parameterExpression = Expression.Parameter(type, "x");
        Expression innerExpression = parameterExpression;
        string[] memberNames = propertyName.Split('.');

        for (int i = 0; i < memberNames.Length; i++)
        {
            // Throws ArgumentException when a name is not a property or field of the current
            // expression's type.
            innerExpression = Expression.PropertyOrField(innerExpression, memberNames[i]);
        }

        return Expression.Lambda(innerExpression, parameterExpression);
    }
}
