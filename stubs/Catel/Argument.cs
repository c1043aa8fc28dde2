// Stand-in for Catel.Argument (Catel.Core, not served here): the null check 008 calls.
using System;
using System.Linq.Expressions;

namespace Catel
{
    public static class Argument
    {
        /// <summary>
        /// Throws ArgumentNullException naming the captured parameter when its value is null.
        /// </summary>
        public static void IsNotNull<T>(Expression<Func<T>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException(nameof(expression));

            if (expression.Compile()() == null)
            {
                string name = (expression.Body as MemberExpression)?.Member.Name ?? expression.Body.ToString();
                throw new ArgumentNullException(name);
            }
        }
    }
}
