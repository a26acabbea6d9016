/*
 * Turns a lambda such as x => x.Name into the string "Name", so code can refer to a property by
 * name without writing the name as a literal.
 */
namespace Pos.Utilities
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// Defines helper methods for working with Expression trees.
    /// </summary>
    public static class ExpressionHelper
    {
        #region Public Methods

        /// <summary>
        /// Retrieves the name of the property that the expression is pointed at.
        /// </summary>
        /// <param name="propertyExpression"></param>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <returns></returns>
        public static String GetName<T1, T2>(Expression<Func<T1, T2>> propertyExpression)
        {
            if (propertyExpression == null)
                throw new ArgumentNullException("propertyExpression");

            // Only the lambda body is inspected; the parameter is never used.
            return GetPropertyNameCore(propertyExpression.Body);
        }
        #endregion

        #region Private Methods

        private static String GetPropertyNameCore(Expression expression)
        {
            // A direct access such as x => x.Name is a MemberExpression. For x => x.A.B the
            // outermost access is found, so "B" is returned.
            var memberExpression = expression as MemberExpression;

            if (memberExpression == null)
            {
                var unaryExpressionBody = expression as UnaryExpression;
                // When the lambda returns object, a value-type property is wrapped in a Convert
                // node, as in x => (object)x.Count; unwrapping that node still finds the property.
                if (unaryExpressionBody != null && unaryExpressionBody.NodeType == ExpressionType.Convert)
                    memberExpression = unaryExpressionBody.Operand as MemberExpression;
            }

            // Fields, method calls and any other expression fail this check and reach the throw
            // below.
            if (memberExpression != null && memberExpression.Member.MemberType == MemberTypes.Property)
                return memberExpression.Member.Name;

            throw new ArgumentException("No property reference expression was found.", "propertyGetterExpression");
        }
        #endregion
    }
}
