/*
 * Builds delegate types at run time by binding once to a non-public static helper, found by
 * reflection in the assembly defining Expression.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace FAST.UI.Service.Provider
{


    public static class DelegateCreator
    {
        private static readonly Func<Type[], Type> MakeNewCustomDelegate = (Func<Type[], Type>)
            Delegate.CreateDelegate(typeof(Func<Type[], Type>),
                typeof(Expression).Assembly.GetType("System.Linq.Expressions.Compiler.DelegateHelpers").
                    GetMethod("MakeNewCustomDelegate", BindingFlags.Static | BindingFlags.NonPublic));

        public static Type NewDelegateType(Type ret, params Type[] parameters)
        {
            int length = parameters.Length;
            // Appends the return type after the parameters: for (int, string) returning bool, the
            // helper receives [int, string, bool].
            Array.Resize(ref parameters, length + 1);
            parameters[length] = ret;
            return MakeNewCustomDelegate(parameters);
        }
    }


}
