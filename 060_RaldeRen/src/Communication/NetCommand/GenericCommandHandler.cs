/*
 * Maps a command's name to a public method on a target object by reflection and invokes it with
 * the parameters carried in the command. The constructor resolves the method once, and
 * CanHandleCommand reports whether that worked. GetInValues spreads the command parameters over
 * the method's parameter slots. Invoke calls the method and packs the return value plus any ref or
 * out values into the response command. AsyncOperationCommandHandler derives from this class and
 * reuses methodInfo and GetInValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaldeRen.Communication.Diagnostics;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Diagnostics;

namespace RaldeRen.Communication.NetCommand
{
    public class GenericCommandHandler<T>
    {
        protected INetCommandGeneric genericCommand;

        protected MethodInfo? methodInfo;

        protected T instance;

        public GenericCommandHandler(T instance, INetCommandGeneric command)
        {
            this.genericCommand = command;
            this.instance = instance;

            var type = instance!.GetType();
            if (this.genericCommand != null && this.instance != null)
            {
                try
                {
                    // GetMethod by name searches public members and throws AmbiguousMatchException
                    // when the name is overloaded.
                    this.methodInfo = type.GetMethod(this.genericCommand.Header.CommandName);
                    if (this.methodInfo == null)
                    {
                        // When the runtime type exposes no public method of that name, the
                        // declared type T is searched instead, for example an interface whose
                        // method the instance implements explicitly.
                        type = typeof(T);
                        this.methodInfo = type.GetMethod(this.genericCommand.Header.CommandName);
                    }
                }
                catch (AmbiguousMatchException)
                {
                    // Overloads are told apart by the parameter types the command carries; type
                    // may already be T here.
                    this.methodInfo = type.GetMethod(this.genericCommand.Header.CommandName, this.genericCommand.ParameterTypes);
                }

                // A failed lookup is only traced; the handler still exists, with CanHandleCommand
                // false.
                if (this.methodInfo == null)
                {
                    ChannelManager.TraceSource.WriteLine(DebugTraceLevel.Error, ChannelManagerTraceGroups.Transfer,
                        "GenericCommandHandler<{0}>.ctor: Can't handle Command. Instance={1}, Command={2}", typeof(T), type, genericCommand);
                }
            }
        }

        public bool CanHandleCommand
        {
            get { return (this.methodInfo != null); }
        }

        /// <summary>
        /// Command parameters are numbered only over non-out parameters. Example: for (int a, out
        /// string b, ref int c), command parameter 0 goes to a and 1 to c, b stays null, and
        /// positions 1 and 2 are recorded.
        /// </summary>
        protected object?[] GetInValues(IEnumerable<ParameterInfo> parameterInfos, IList<int>? returnValueParameterPositions)
        {
            var pos = 0;
            var inValues = new object?[parameterInfos.Count()];
            foreach (var p in parameterInfos)
            {
                if ((p.Attributes & ParameterAttributes.Out) == 0)
                {
                    var parameter = genericCommand.GetParameter(pos++);
                    inValues[p.Position] = parameter;

                    if (returnValueParameterPositions != null && p.ParameterType.IsByRef)
                    {
                        returnValueParameterPositions.Add(p.Position);
                    }
                }
                else if (returnValueParameterPositions != null)
                {
                    returnValueParameterPositions.Add(p.Position);
                }
            }

            return inValues;
        }

        protected void AssertIsInvokable()
        {
            if (methodInfo == null)
            {
                throw new NullReferenceException("this.methodInfo");
            }

            if (genericCommand == null)
            {
                throw new NullReferenceException("this.genericCommand");
            }
        }

        /// <summary>
        /// MethodInfo.Invoke writes ref and out results back into the inValues array, which is why
        /// they are read from it afterwards.
        /// </summary>
        public INetCommandGeneric Invoke()
        {
            AssertIsInvokable();

            var parameters = methodInfo!.GetParameters();
            var genericCommandType = this.genericCommand.GetType();
            var isVoidReturnType = typeof(void);
            var hasReturnValue = this.methodInfo!.ReturnType != isVoidReturnType;
            var returnValueParameterPositions = new List<int>();
            var inValues = GetInValues(parameters, returnValueParameterPositions);

            var result = this.methodInfo.Invoke(this.instance, inValues);

            // Slot 0 is reserved for the return value whenever there is a return value or any
            // by-ref parameter. A void method with one out parameter gives 2 slots with slot 0
            // null; a void method without one gives an empty array.
            var outValuesCount = (hasReturnValue || returnValueParameterPositions.Count > 0 ? 1 : 0) + returnValueParameterPositions.Count;
            var outValues = new object?[outValuesCount];
            if (outValuesCount > 0)
            {
                outValues[0] = result;
                var idx = 1;
                foreach (var pos in returnValueParameterPositions)
                {
                    outValues[idx++] = inValues[pos];
                }
            }

            return this.genericCommand!.CreateResponse(outValues);
        }
    }
}
