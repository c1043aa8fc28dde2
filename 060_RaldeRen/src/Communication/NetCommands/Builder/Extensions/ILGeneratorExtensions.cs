using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace RaldeRen.Communication.NetCommands.Builder.Extensions
{
    /// <summary>
    /// Fluent IL emission for the proxy and stub builders: each call emits one step and returns the
    /// generator.
    /// </summary>
    public static class ILGeneratorExtensions
    {
        public static ILGenerator FluentEmit(this ILGenerator il, OpCode opCode)
        {
            il.Emit(opCode);
            return il;
        }

        public static ILGenerator FluentEmit(this ILGenerator il, OpCode opCode, MethodInfo method)
        {
            il.Emit(opCode, method);
            return il;
        }

        public static ILGenerator FluentEmit(this ILGenerator il, OpCode opCode, ConstructorInfo constructor)
        {
            il.Emit(opCode, constructor);
            return il;
        }

        public static ILGenerator FluentEmit(this ILGenerator il, OpCode opCode, Type type)
        {
            il.Emit(opCode, type);
            return il;
        }

        public static ILGenerator NoOp(this ILGenerator il) => il.FluentEmit(OpCodes.Nop);

        public static ILGenerator Pop(this ILGenerator il) => il.FluentEmit(OpCodes.Pop);

        public static ILGenerator Return(this ILGenerator il) => il.FluentEmit(OpCodes.Ret);

        /// <summary>
        /// Loads argument 0, the instance of an instance method.
        /// </summary>
        public static ILGenerator LoadThis(this ILGenerator il) => il.FluentEmit(OpCodes.Ldarg_0);

        public static ILGenerator LoadArgument(this ILGenerator il, int index)
        {
            switch (index)
            {
                case 0: il.Emit(OpCodes.Ldarg_0); break;
                case 1: il.Emit(OpCodes.Ldarg_1); break;
                case 2: il.Emit(OpCodes.Ldarg_2); break;
                case 3: il.Emit(OpCodes.Ldarg_3); break;
                default:
                    if (index <= byte.MaxValue)
                    {
                        il.Emit(OpCodes.Ldarg_S, (byte)index);
                    }
                    else
                    {
                        il.Emit(OpCodes.Ldarg, (short)index);
                    }
                    break;
            }
            return il;
        }

        public static ILGenerator LoadConstant(this ILGenerator il, int value)
        {
            il.Emit(OpCodes.Ldc_I4, value);
            return il;
        }

        public static ILGenerator LoadLocal(this ILGenerator il, LocalBuilder local)
        {
            il.Emit(OpCodes.Ldloc, local);
            return il;
        }

        public static ILGenerator StoreInLocal(this ILGenerator il, LocalBuilder local)
        {
            il.Emit(OpCodes.Stloc, local);
            return il;
        }

        /// <summary>
        /// A direct (non-virtual) call, as for static methods, constructors and base members.
        /// </summary>
        public static ILGenerator Call(this ILGenerator il, MethodInfo method) => il.FluentEmit(OpCodes.Call, method);

        public static ILGenerator Call(this ILGenerator il, ConstructorInfo constructor) => il.FluentEmit(OpCodes.Call, constructor);

        public static ILGenerator CallVirtual(this ILGenerator il, MethodInfo method) => il.FluentEmit(OpCodes.Callvirt, method);

        /// <summary>
        /// Calls a method whose last parameter is an object array: the arguments 1..n of the method
        /// being emitted (of the given types) are boxed into a new array first. Without parameter
        /// types the method is called with what is already on the stack.
        /// </summary>
        public static ILGenerator Call2(this ILGenerator il, MethodInfo method, Type[] parameterTypes)
        {
            if (parameterTypes != null && parameterTypes.Length > 0)
            {
                il.LoadConstant(parameterTypes.Length);
                il.Emit(OpCodes.Newarr, typeof(object));
                for (var i = 0; i < parameterTypes.Length; i++)
                {
                    var parameterType = parameterTypes[i];
                    il.Emit(OpCodes.Dup);
                    il.LoadConstant(i);
                    il.LoadArgument(i + 1);
                    if (parameterType.IsByRef)
                    {
                        parameterType = parameterType.GetElementType();
                        il.Emit(OpCodes.Ldobj, parameterType);
                    }
                    if (parameterType.IsValueType || parameterType.IsGenericParameter)
                    {
                        il.Emit(OpCodes.Box, parameterType);
                    }
                    il.Emit(OpCodes.Stelem_Ref);
                }
            }
            return il.Call(method);
        }

        public static ILGenerator CallWithBoxing(this ILGenerator il, MethodInfo method, Type[] parameterTypes) => il.Call2(method, parameterTypes);
    }

    /// <summary>
    /// Small collection helpers of the builders.
    /// </summary>
    public static class BuilderCollectionExtensions
    {
        /// <summary>
        /// A copy of the dictionary without the given key.
        /// </summary>
        public static Dictionary<TKey, TValue> Without<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            var result = new Dictionary<TKey, TValue>(dictionary);
            result.Remove(key);
            return result;
        }

        public static void ForEach<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                action(item);
            }
        }
    }

    public static class EventInfoArgsExtensions
    {
        /// <summary>
        /// The type of the event's arguments: the second parameter of its handler delegate.
        /// </summary>
        public static Type GetEventArgsType(this EventInfo eventInfo)
        {
            var parameters = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters();
            return parameters.Length > 1 ? parameters[1].ParameterType : typeof(EventArgs);
        }
    }
}
