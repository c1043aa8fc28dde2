/*
 * Reflection helpers that classify methods on one type or a set of types by their return or
 * parameter shapes. The shapes are async operations, actions, tasks, callback registrations and
 * read-only streams. Every classifier uses Is, which compares a constructed generic type by its
 * generic definition. That lets open definitions such as Task<> match Task<int>, while non-generic
 * types must match exactly. The IEnumerable<Type> overloads first flatten all public methods of
 * every type through GetMethods below, then apply the filter. Other helpers strip element types,
 * extract generic arguments and join type names for messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommands.Builder.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// This uses Name rather than FullName, so generic types appear with arity suffixes such as
        /// List`1.
        /// </summary>
        public static string JoinNames(this IEnumerable<Type> enumerable, string separator = ", ")
        {
            return string.Join(separator, enumerable.Select(t => t.Name));
        }

        public static IEnumerable<Type> GetTypesOrElementTypes(this IEnumerable<Type> enumerable)
        {
            return enumerable.Select(GetTypeOrElementType);
        }

        /// <summary>
        /// For arrays, pointers and by-ref types this returns the element type. For example, int[]
        /// or ref int gives int.
        /// </summary>
        public static Type GetTypeOrElementType(this Type type)
        {
            return type.HasElementType ? type.GetElementType() : type;
        }

        /// <summary>
        /// Returns the concrete generic arguments, or the type itself when it is not generic,
        /// paired with the original type. For example, Task&lt;int&gt; gives ([int],
        /// Task&lt;int&gt;). An open definition such as List&lt;&gt; gives an empty list, because
        /// its parameter T is filtered out.
        /// </summary>
        public static Tuple<IEnumerable<Type>, Type> GetTypeOrGenericArguments(this Type type)
        {
            List<Type> types = new List<Type>();

            if (type.IsGenericType)
            {
                types.AddRange(type.GetGenericArguments().WithoutGenericParams());
            }
            else
            {
                types.Add(type);
            }

            return Tuple.Create(types.AsEnumerable(), type);
        }

        public static IEnumerable<Type> WithoutGenericParams(this IEnumerable<Type> types)
        {
            return types.Where(t => !t.IsGenericParameter);
        }

        public static bool Is<TBaseType>(this Type type)
        {
            return type.Is(typeof(TBaseType));
        }

        public static bool Is(this Type type, Type baseType)
        {
            // For example, Task<string> against typeof(Task<>) is true. Task<string> against
            // typeof(Task) is false, because the definition Task<> differs from Task.
            return type.IsGenericType ? type.GetGenericTypeDefinition() == baseType : type == baseType;
        }

        public static bool IsAsyncOperationWithProgress(this Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IAsyncOperationWithProgress<,>);

        public static IEnumerable<MethodInfo> GetAsyncOperationMethods(this Type typeToInspect)
        {
            return typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(IAsyncOperation<>)));
        }

        public static IEnumerable<MethodInfo> GetAsyncOperationWithProgressMethods(this Type typeToInspect)
        {
            return typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(IAsyncOperationWithProgress<,>)));
        }

        /// <summary>
        /// IAsyncAction is not generic, so Is falls back to exact type equality here.
        /// </summary>
        public static IEnumerable<MethodInfo> GetAsyncActionMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is<IAsyncAction>());

        public static IEnumerable<MethodInfo> GetAsyncOperationMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(IAsyncOperation<>)));

        public static IEnumerable<MethodInfo> GetAsyncOperationWithProgressMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(IAsyncOperationWithProgress<,>)));

        /// <summary>
        /// Only the non-generic Task matches. Task&lt;T&gt; returns are caught by
        /// GetTaskWithResultMethods instead.
        /// </summary>
        public static IEnumerable<MethodInfo> GetTaskMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is<Task>());

        public static IEnumerable<MethodInfo> GetTaskWithResultMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(Task<>)));

        /// <summary>
        /// Matches methods with exactly two parameters whose second parameter is an Action&lt;T&gt;
        /// for any T. The first parameter is not checked.
        /// </summary>
        public static IEnumerable<MethodInfo> GetRegisterCallbackActionMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.GetParameterTypes().Count() == 2 && mi.GetParameterTypes().ElementAt(1).IsGenericType && mi.GetParameterTypes().ElementAt(1).GetGenericTypeDefinition() == typeof(Action<>));

        /// <summary>
        /// Matches a Task&lt;T&gt; return whose single argument T is itself
        /// IReadOnlyStream&lt;X&gt; or IDynamicReadOnlyStream&lt;X&gt;.
        /// </summary>
        public static IEnumerable<MethodInfo> GetStreamTaskResultMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.ReturnType.Is(typeof(Task<>)) && mi.ReturnType.GetGenericArguments().Length == 1 && mi.ReturnType.GetGenericArguments().First().IsGenericType && (mi.ReturnType.GetGenericArguments().First().GetGenericTypeDefinition() == typeof(IReadOnlyStream<>) || mi.ReturnType.GetGenericArguments().First().GetGenericTypeDefinition() == typeof(IDynamicReadOnlyStream<>)));

        /// <summary>
        /// A method qualifies if any parameter is a constructed IReadOnlyStream&lt;X&gt;;
        /// parameters of other types may come alongside it.
        /// </summary>
        public static IEnumerable<MethodInfo> GetStreamParameterMethods(this IEnumerable<Type> typeToInspect) => typeToInspect.GetMethods().Where(mi => mi.GetParameterTypes().Where(t => t.IsGenericType).Select(t => t.GetGenericTypeDefinition()).Contains(typeof(IReadOnlyStream<>)));

        public static IEnumerable<PropertyInfo> GetProperties(this IEnumerable<Type> types) => types.SelectMany(t => t.GetProperties());

        /// <summary>
        /// The IEnumerable&lt;Type&gt; overloads above call this through
        /// typeToInspect.GetMethods(). Type.GetMethods() returns only public methods.
        /// </summary>
        public static IEnumerable<MethodInfo> GetMethods(this IEnumerable<Type> types) => types.SelectMany(t => t.GetMethods());

        public static IEnumerable<EventInfo> GetEvents(this IEnumerable<Type> types) => types.SelectMany(t => t.GetEvents());
    }
}
