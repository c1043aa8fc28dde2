using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Reflection.Emit;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommands.Builder.Extensions;
using Label = System.Reflection.Emit.Label;

namespace RaldeRen.Communication.NetCommands.Builder;

/// <summary>
/// Creates a proxy stub for a given interface type TService 
/// </summary>
/// <typeparam name="TService">The type of the service</typeparam>
public class ProxyBuilder<
#if NET8_0_OR_GREATER
        [DynamicallyAccessedMembers(RequiredMemberTypes)]
#endif
        TService>
    : BuilderBase<TService>
{
    // Global cache of service interface types and their emitted proxy types.
    // The optional name is part of the cache key.
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<Tuple<Type, string>, Lazy<Type>> cache = new();
    private MethodInfo NetCommandServiceClient_AddEventHandler;
    private MethodInfo NetCommandServiceClient_RemoveEventHandler;

    protected override string AssemblyFileName => typeof(TService).FullName + ".Proxy.dll";

    protected override Type SyncUnconstructedBaseType => typeof(NetCommandServiceClient<,,>);

    protected override Type AsyncUnconstructedBaseType => typeof(AsyncNetCommandServiceClient<,,>);

    protected override Type StreamUnconstructedBaseType => typeof(StreamNetCommandServiceClient<,,>);

    public ProxyBuilder() : this(false, null)
    {
    }

    public ProxyBuilder(bool persistModule) : this(persistModule, null)
    {

    }

    public ProxyBuilder(bool persistModule, ModuleBuilder moduleBuilder) : base(persistModule)
    {

    }

    protected override void OnInitialized()
    {
        // Stash off method infos of the methods we'll call from our stubs
        this.NetCommandServiceClient_AddEventHandler = this.BaseType.GetMethod(MethodName.AddEventHandler.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
        this.NetCommandServiceClient_RemoveEventHandler = this.BaseType.GetMethod(MethodName.RemoveEventHandler.ToString(), BindingFlags.Instance | BindingFlags.NonPublic);
    }

    protected override void OnSaveAssembly()
    {
        this.CreateProxyType(null, true);
    }

    public TService CreateInitializedProxy(ChannelClient channelClient)
    {
        var client = this.CreateProxy();
        this.IntializeProxy(client, channelClient);
        return client;
    }

    public async Task<TService> CreateInitializedProxyAsync(ChannelClient channelClient)
    {
        var proxy = this.CreateProxy();

        if (proxy is INetCommandServiceClient netCommandServiceClient)
        {
            await netCommandServiceClient.InitializeAsync(channelClient, CancellationToken.None).ConfigureAwait(false);
        }

        return proxy;
    }

    public TService CreateProxy(string name = null)
    {
        var sw = Stopwatch.StartNew();

        var result = (TService)Activator.CreateInstance(this.CreateProxyType(name));

        if (!string.IsNullOrEmpty(name))
        {
            result.SetNameField(name);
        }

        sw.Stop();
        TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Informational, ProxyStubBuilderTraceGroups.Proxy, $"Generated proxy for interface type '{typeof(TService).Name}' in {sw.ElapsedMilliseconds}ms.");
        return result;
    }

    internal Type CreateProxyType(string name, bool ignoreCache = false)
    {
        Type result;

        if (ignoreCache || !this.TryGetTypeFromFile(true, out result))
        {
            if (ignoreCache)
            {
                result = GetInterfaceImplType(name, true);
            }
            else
            {
                var key = Tuple.Create(typeof(TService), name);
                result = cache.GetOrAdd(key, itfTypeAndNameTuple => new Lazy<Type>(() => GetInterfaceImplType(name))).Value;
            }
        }

        return result;
    }
    public void IntializeProxy(object proxy, ChannelClient channelClient)
    {
        var initMethod = this.BaseType.GetMethod("Initialize");
        initMethod.Invoke(proxy, new ChannelClient[] { channelClient });
    }

    internal void CallBaseMethod<TParam>(object proxy, string methodName, TParam obj)
    {
        var method = this.BaseType.GetMethod(methodName, new[] { typeof(TParam) });
        method.Invoke(proxy, new object[] { obj });
    }

    public Type GetInterfaceImplType(string name = null)
    {
        return GetInterfaceImplType(name, false);
    }

    public Type GetInterfaceImplType(string name = null, bool ignoreCache = false)
    {
        Type result;
        lock (((System.Collections.ICollection)BuilderBase.builtTypeCache).SyncRoot)
        {
            if (!ignoreCache)
            {
                if (BuilderBase.builtTypeCache.TryGetValue(this.ProxyTypeKey, out var cachedType))
                {
                    TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Proxy, "Resusing cached proxy type");
                    return cachedType;
                }
            }

            //  Only create proxies for interface types 
            if (!typeof(TService).IsInterface)
            {
                return null;
            }

            this.Initialize(ignoreCache);

            // Call DefineType to get a TypeBuilder.
            TypeBuilder typeBuilder = moduleBuilder.DefineType(this.ProxyTypeName, TypeAttributes.Public, this.BaseType);
            typeBuilder.AddInterfaceImplementation(typeof(TService));

            BuildProperties(typeBuilder);
            BuildEvents(typeBuilder);
            BuildMethods(typeBuilder);
            this.OverrideGetChannelUriMethod(typeBuilder);

            // Finally, call CreateType to return the new dynamic type.
            using (var durTracker = TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, $"{nameof(this.GetInterfaceImplType)}->CreateType"))
            {
                result = typeBuilder.CreateTypeInfo().AsType();
            }

            if (!ignoreCache)
            {
                BuilderBase.builtTypeCache.Add(this.ProxyTypeKey, result);
            }
        }

        return result;
    }

    private void BuildProperties(TypeBuilder typeBuilder)
    {
        using var durTracker = TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, nameof(this.BuildProperties));
        var properties = this.Interfaces.GetProperties();
        this.TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Proxy, "BuildProperties: {0}", string.Join(", ", properties.Select(mi => mi.Name)));
        foreach (var propertyInfo in properties)
        {
            this.BuildProperty(typeBuilder, propertyInfo);
        }
    }

    private void BuildProperty(TypeBuilder typeBuilder, PropertyInfo propertyInfo)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Proxy, "BuildProperty '{0}'", propertyInfo.Name);
        var propertyBuilder = typeBuilder.DefineProperty(propertyInfo.Name, PropertyAttributes.None, propertyInfo.PropertyType, null);
        const MethodAttributes getSetAttribute = MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.SpecialName | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Final;

        var getMethod = propertyInfo.GetGetMethod();
        if (getMethod != null)
        {
            var getAccessor = typeBuilder.DefineMethod(getMethod.Name, getSetAttribute, propertyInfo.PropertyType, Type.EmptyTypes);
            var commandId = GetCommandId(getMethod.Name);
            this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Proxy, "\tbuilding getter '{0}' (cmdid={1})", getMethod.Name, commandId);
            var ilGen = getAccessor.GetILGenerator();
            this.EmitSendCommand(ilGen, commandId, Type.EmptyTypes);    // Send the command
            this.EmitGetReturnValue(ilGen, getMethod.ReturnType);       // Get the return value, but don't return the value
            ilGen.Return();                                             // Then return the return value that was left on the stack
            propertyBuilder.SetGetMethod(getAccessor);
        }

        var setMethod = propertyInfo.GetSetMethod();
        if (setMethod != null)
        {
            var setAccessor = typeBuilder.DefineMethod(setMethod.Name, getSetAttribute, null, new[] { propertyInfo.PropertyType });
            var commandId = GetCommandId(setMethod.Name);
            this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Proxy, "\tbuilding setter '{0}' (cmdid={1})", setMethod.Name, commandId);
            var ilGen = setAccessor.GetILGenerator();
            EmitSendCommand(ilGen, commandId, new[] { propertyInfo.PropertyType });     // Send the command
            ilGen.Pop();                                                                // Discard the return value
            ilGen.Return();
            propertyBuilder.SetSetMethod(setAccessor);
        }
    }
    private void BuildEvents(TypeBuilder typeBuilder)
    {
        using var durTracker = TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, nameof(this.BuildEvents));
        var eventInfos = this.Interfaces.GetEvents();
        this.TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Proxy, "BuildEvents: {0}", string.Join(", ", eventInfos.Select(mi => mi.Name)));
        foreach (var eventInfo in eventInfos)
        {
            this.BuildEvent(typeBuilder, eventInfo);
        }
    }

    private void BuildEvent(TypeBuilder typeBuilder, EventInfo eventInfo)
    {
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Proxy, "BuildEvent '{0}'", eventInfo.Name);
        var eventBuilder = typeBuilder.DefineEvent(eventInfo.Name, eventInfo.Attributes, eventInfo.EventHandlerType);
        var addMethodBuilder = GenerateAddOrRemoveAccessor(typeBuilder, eventInfo, true);
        var removeMethodBuilder = GenerateAddOrRemoveAccessor(typeBuilder, eventInfo, false);
        eventBuilder.SetAddOnMethod(addMethodBuilder);
        eventBuilder.SetRemoveOnMethod(removeMethodBuilder);
    }

    private MethodBuilder GenerateAddOrRemoveAccessor(TypeBuilder typeBuilder, EventInfo eventInfo, bool isAdd)
    {
        var methodName = isAdd ? eventInfo.GetAddMethod().Name : eventInfo.GetRemoveMethod().Name;
        this.TraceSource.TraceVerbose(ProxyStubBuilderTraceGroups.Proxy, "GenerateAddOrRemoveAccessor '{0}'", methodName);
        const MethodAttributes addOrRemoveAttribs =
            MethodAttributes.Public
            | MethodAttributes.Virtual
            | MethodAttributes.HideBySig
            | MethodAttributes.NewSlot
            | MethodAttributes.Final
            ;
        MethodBuilder addOrRemoveAccessor = typeBuilder.DefineMethod(methodName, addOrRemoveAttribs, null, new[] { eventInfo.EventHandlerType });
        var ilGen = addOrRemoveAccessor.GetILGenerator();
        EmitAddOrRemoveEventHandler(ilGen, eventInfo, isAdd);
        addOrRemoveAccessor.SetImplementationFlags(MethodImplAttributes.Synchronized);
        return addOrRemoveAccessor;
    }

    private void EmitAddOrRemoveEventHandler(ILGenerator ilGen, EventInfo eventInfo, bool isAdd)
    {
        var eventArgsType = eventInfo.GetEventArgsType();
        var commandId = this.GetCommandId(eventInfo.Name);
        var method = isAdd ? this.NetCommandServiceClient_AddEventHandler.MakeGenericMethod(eventArgsType)
                               : this.NetCommandServiceClient_RemoveEventHandler.MakeGenericMethod(eventArgsType);


        //  Call the base client method that adds or removes the handler for the event's command id.
        ilGen.LoadThis()                    // The current instance
            .LoadConstant(commandId)        // The command id of the event
            .LoadArgument(1)                // The event handler to add/remove
            .CallVirtual(method)            // Call AddEventHandler or RemoveEventHandler
            .Return();                      // Return
    }

    private void BuildMethods(TypeBuilder typeBuilder)
    {
        using var durTracker = TraceSource.GetDurationTracker(ProxyStubBuilderTraceGroups.Performance, nameof(this.BuildMethods));
        var methodInfos = this.Interfaces.GetMethods().Where(mi => !mi.IsSpecialName);
        this.TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Proxy, "BuildMethods: {0}", string.Join(", ", methodInfos.Select(mi => mi.Name)));
        foreach (var methodInfo in methodInfos)
        {
            this.BuildMethod(typeBuilder, methodInfo);
        }
    }

    /// <summary>
    /// Builds the definition for the specified methodInfo as a stub that sends
    /// the command id of the method together with its arguments.
    /// </summary>
    /// <param name="typeBuilder"></param>
    /// <param name="methodInfo"></param>
    protected virtual void BuildMethod(TypeBuilder typeBuilder, MethodInfo methodInfo)
    {
        var methodParameterTypes = methodInfo.GetParameters().Select(pi => pi.ParameterType).ToArray();
        var ilGen = typeBuilder
            .DefineMethod(
                name: methodInfo.Name,
                attributes: MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Final,
                callingConvention: CallingConventions.Standard,
                returnType: methodInfo.ReturnType,
                parameterTypes: methodParameterTypes)
            .GetILGenerator();
        var commandId = GetCommandId(methodInfo.Name);

        if (methodParameterTypes.Length == 2 && methodParameterTypes[1].IsGenericType &&
            methodParameterTypes[1].GetGenericTypeDefinition() == typeof(Action<>))
        {
            if (methodInfo.ReturnType.Is(typeof(Task<>))) // returns Task<>
            {
                var taskReturnType = methodInfo.ReturnType.GetGenericArguments().First();
                this.EmitSendTaskWithCallback(ilGen, commandId, methodParameterTypes, taskReturnType);
            }
            else if (methodInfo.ReturnType.Is<Task>()) // returns Task
            {
                this.EmitSendTaskWithCallback(ilGen, commandId, methodParameterTypes, null);
            }
            else if (methodInfo.ReturnType.Is<IAsyncAction>() || methodInfo.ReturnType.Is(typeof(IAsyncOperation<>))) //IAsyncAction, returns IAsyncOperation<T> 
            {
                throw new NotSupportedException();
            }
            else  // method has a return value to wait for
            {
                this.EmitSendCommandWithCallback(ilGen, commandId, methodParameterTypes);

                if (methodInfo.HasReturnValue())
                {
                    this.EmitGetReturnValue(ilGen, methodInfo.ReturnType);
                }
                else
                {
                    ilGen.Pop();
                }
            }
        }
        else if (
            methodParameterTypes.Where(t => t.IsGenericType)
                                .Select(t => t.GetGenericTypeDefinition())
                                .Contains(typeof(IReadOnlyStream<>)))
        {
            if (methodInfo.ReturnType.Is(typeof(Task<>))) // returns Task<>
            {
                var taskReturnType = methodInfo.ReturnType.GetGenericArguments().First();
                this.EmitSendCommandWithStreamsAsync(ilGen, commandId, methodParameterTypes, taskReturnType);
            }
            else if (methodInfo.ReturnType.Is(typeof(Task))) // returns Task
            {
                this.EmitSendCommandWithStreamsAsync(ilGen, commandId, methodParameterTypes);
            }
            else // all other method configurations are not supported
            {
                throw new NotSupportedException("Stream parameter method must have Task or Task<> return type");
            }
        }
        else if (methodInfo.ReturnType.Is(typeof(IAsyncOperationWithProgress<,>)))
        {
            var args = methodInfo.ReturnType.GetGenericArguments().ToArray();
            var resultType = args[0];
            var progressType = args[1];
            this.EmitSendAsyncOperationWithProgress(ilGen, commandId, resultType, progressType, methodParameterTypes);
        }
        else if (methodInfo.ReturnType.Is(typeof(IAsyncOperation<>)))
        {
            var resultType = methodInfo.ReturnType.GetGenericArguments().First();
            this.EmitSendAsyncOperation(ilGen, commandId, resultType, methodParameterTypes);
        }
        else if (methodInfo.ReturnType.Is(typeof(IAsyncAction)))
        {
            this.EmitSendAsyncAction(ilGen, commandId, methodParameterTypes);
        }
        else if (methodInfo.ReturnType.Is(typeof(Task<>)))
        {
            var resultType = methodInfo.ReturnType.GetGenericArguments().First();

            if (resultType.IsGenericType && resultType.GetGenericTypeDefinition() == typeof(IReadOnlyStream<>))
            {
                this.EmitSendStreamRequestAsync(ilGen, commandId, methodParameterTypes, resultType);
            }
            else if (resultType.IsGenericType && resultType.GetGenericTypeDefinition() == typeof(IDynamicReadOnlyStream<>))
            {
                this.EmitSendDynamicStreamRequestAsync(ilGen, commandId, methodParameterTypes, resultType);
            }
            else
            {
                this.EmitSendTask(ilGen, commandId, methodParameterTypes, resultType);
            }
        }
        else if (methodInfo.ReturnType.Is(typeof(Task)))
        {
            this.EmitSendTask(ilGen, commandId, methodParameterTypes);
        }
        else
        {
            this.EmitSendCommand(ilGen, commandId, methodParameterTypes);

            if (methodInfo.HasReturnValue())
            {
                this.EmitGetReturnValue(ilGen, methodInfo.ReturnType);
            }
            else
            {
                ilGen.Pop();
            }
        }

        ilGen.Return();
    }

    protected void EmitGetReturnValue(ILGenerator ilGen, Type returnType)
    {
        // Call <returnType> <methodResult> = GetReturnValue<returnType>() to retrieve the return value
        var getReturnMethod = MethodInfos.NetCommandGeneric_GetReturnValue.MakeGenericMethod(returnType);
        ilGen.CallVirtual(getReturnMethod);
    }

    private void EmitSendCommand(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes)
    {
        var methodArgumentTypes = GetSendXMethodParameters(parameterTypes.Any());
        var method = BaseType.GetMethod(
            MethodName.SendCommand.ToString(),
            BindingFlags.Instance | BindingFlags.Public,
            null,
            CallingConventions.Standard,
            methodArgumentTypes,
            null);

        ilGen.NoOp()
            .LoadThis()
            .LoadConstant(cmdId)
            .Call2(method, parameterTypes.ToArray());
    }

    private void EmitSendCommandWithCallback(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes)
    {
        // Load the value of the command id enum that corresponds to the method we are stubbing
        var methodArgumentTypes = new[] { this.CommandEnumType, typeof(Delegate), typeof(object) };
        var method = this.BaseType.GetMethod(
            MethodName.SendCommandWithCallback.ToString(),
            methodArgumentTypes);

        // Send the callback command
        var valueArgType = parameterTypes.ElementAt(0);
        ilGen.NoOp()
            .LoadThis()
            .LoadConstant(cmdId)
            .LoadArgument(2)    // Load the second argument we got that corresponds to the callback Delegate
            .LoadArgument(1);   // Load the first argument we got that corresponds to the callback invokee
        if (valueArgType.IsValueType || valueArgType.IsGenericParameter)
        {
            ilGen.Emit(OpCodes.Box, valueArgType);
        }
        ilGen.Call(method);
    }

    private void EmitSendAsyncAction(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes)
    {
        var methodArgumentTypes = this.GetSendXMethodParameters(parameterTypes.Any());
        var method = this.BaseType
            .GetMethod(MethodName.SendAsyncAction.ToString(), methodArgumentTypes)
            .MakeGenericMethod(typeof(object));
        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .CallWithBoxing(method, parameterTypes.ToArray());
    }

    private void EmitSendAsyncOperation(ILGenerator ilGen, int cmdId, Type returnType, IEnumerable<Type> parameterTypes)
    {
        var methodArgumentTypes = this.GetSendXMethodParameters(parameterTypes.Any());
        var method = this.BaseType
            .GetMethod(MethodName.SendAsyncOperation.ToString(), methodArgumentTypes)
            .MakeGenericMethod(returnType);
        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .Call2(method, parameterTypes.ToArray());
    }

    private void EmitSendTask(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes, Type resultType = null)
    {
        var methodArgumentTypes = GetSendXMethodParameters(parameterTypes.Any());

        MethodInfo method;
        if (this.IsStream)
        {
            method = this.BaseType.GetMethod(MethodName.SendTaskWithCancellationTokenAsync.ToString(), methodArgumentTypes, resultType != null);
        }
        else
        {
            method = this.BaseType.GetMethod(MethodName.SendTask.ToString(), methodArgumentTypes, resultType != null);
        }

        if (resultType != null) { method = method.MakeGenericMethod(resultType); }

        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .Call2(method, parameterTypes.ToArray());
    }

    private void EmitSendTaskWithCallback(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes, Type resultType)
    {
        // Load the value of the command id enum that corresponds to the method we are stubbing
        var methodArgumentTypes = new[] { this.CommandEnumType, typeof(Delegate), typeof(object) };
        var method = this.BaseType.GetMethod(MethodName.SendTaskWithCallback.ToString(), methodArgumentTypes, resultType != null);

        if (resultType != null) { method = method.MakeGenericMethod(resultType); }

        // Send the callback command
        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .LoadArgument(2)    // Load the second argument we got that corresponds to the callback Delegate
            .LoadArgument(1);   // Load the first argument we got that corresponds to the callback invokee
        if (parameterTypes.ElementAt(0).IsValueType || parameterTypes.ElementAt(0).IsGenericParameter)
        {
            ilGen.Emit(OpCodes.Box, parameterTypes.ElementAt(0));
        }
        ilGen.Call(method);
    }

    private void EmitSendAsyncOperationWithProgress(ILGenerator ilGen, int cmdId, Type resultType, Type progressType, IEnumerable<Type> parameterTypes)
    {
        var methodArgumentTypes = this.GetSendXMethodParameters(parameterTypes.Any());
        var method = this.BaseType
            .GetMethod(MethodName.SendAsyncOperationWithProgress.ToString(), methodArgumentTypes)
            .MakeGenericMethod(resultType, progressType);
        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .Call2(method, parameterTypes.ToArray());
    }

    private Type[] GetSendXMethodParameters(bool hasParameters)
    {
        if (!hasParameters)
        {
            return new[] { this.CommandEnumType };
        }
        else
        {
            return new[] { this.CommandEnumType, typeof(object[]) };
        }
    }

    private void EmitSendStreamRequestAsync(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes, Type resultType = null)
    {
        //  Look up the method taking the command ID and the argument array.
        var methodArgumentTypes = new[] { this.CommandEnumType, typeof(object[]) };
        var method = this.BaseType.GetMethod(MethodName.SendStreamRequestAsync.ToString(), BindingFlags.NonPublic | BindingFlags.Instance, null, methodArgumentTypes, null);

        //  Get the element type of the requested stream.
        var streamResultType = resultType.GetGenericArguments().First();

        //  Replace the generic result "<T>" with the stream element type.
        method = method.MakeGenericMethod(streamResultType);

        ilGen.LoadThis()
            .LoadConstant(cmdId);

        if (!parameterTypes.Any())
        {
            ilGen.Call(typeof(Array).GetMethod("Empty", BindingFlags.Static | BindingFlags.Public).MakeGenericMethod(typeof(object)));
        }

        ilGen.Call2(method, parameterTypes.ToArray());
    }

    private void EmitSendDynamicStreamRequestAsync(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes, Type resultType = null)
    {
        //  Look up the method taking the command ID and the argument array.
        var methodArgumentTypes = new[] { this.CommandEnumType, typeof(object[]) };

        var method = this.BaseType.GetMethod(MethodName.SendDynamicStreamRequestAsync.ToString(), BindingFlags.NonPublic | BindingFlags.Instance, null, methodArgumentTypes, null);

        //  Get the element type of the requested stream.
        var streamResultType = resultType.GetGenericArguments().First();

        //  Replace the generic result "<T>" with the stream element type.
        method = method.MakeGenericMethod(streamResultType);

        ilGen.LoadThis()
            .LoadConstant(cmdId);

        if (!parameterTypes.Any())
        {
            ilGen.Call(typeof(Array).GetMethod("Empty", BindingFlags.Static | BindingFlags.Public).MakeGenericMethod(typeof(object)));
        }

        ilGen.Call2(method, parameterTypes.ToArray());
    }

    private void EmitSendCommandWithStreamsAsync(ILGenerator ilGen, int cmdId, IEnumerable<Type> parameterTypes, Type resultType = null)
    {
        //  Find the generic or non-generic variant of the method.
        var method = this.BaseType
                         .GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                         .First(mi => mi.Name == MethodName.SendCommandWithStreamsAsync.ToString() && mi.IsGenericMethod == (resultType != null));

        if (resultType != null)
        {
            method = method.MakeGenericMethod(resultType);
        }

        ilGen.LoadThis()
            .LoadConstant(cmdId)
            .Call2(method, parameterTypes.ToArray());
    }

    protected void OverrideGetChannelUriMethod(TypeBuilder typeBuilder)
    {
        // Build the private name field the channel URI is derived from
        var serviceUriFieldBuilder = BuilderBase.BuildPrivateNameField(typeBuilder);

        // Get the IL Generator for the new method
        var il = typeBuilder.DefineMethod(MethodName.GetChannelUri.ToString(), MethodAttributes.Family | MethodAttributes.Virtual, CallingConventions.Standard, typeof(Uri), Type.EmptyTypes).GetILGenerator();

        // Create labels for branching
        var returnSetValueLabel = il.DefineLabel();
        var returnNotSetValueLabel = il.DefineLabel();

        il.Emit(OpCodes.Nop);
        il.Emit(OpCodes.Ldarg_0);

        il.Emit(OpCodes.Ldfld, serviceUriFieldBuilder);

        il.Emit(OpCodes.Call, MethodHelper.StringGetIsNullOrEmptyMethod());

        il.Emit(OpCodes.Brfalse_S, returnSetValueLabel);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Call, this.BaseType.GetMethod(MethodName.GetChannelUri.ToString(), BindingFlags.NonPublic | BindingFlags.Instance));
        il.Emit(OpCodes.Br_S, returnNotSetValueLabel);
        il.MarkLabel(returnSetValueLabel);
        il.Emit(OpCodes.Ldarg_0);
        il.Emit(OpCodes.Ldfld, serviceUriFieldBuilder);
        il.Emit(OpCodes.Call, MethodHelper.ServiceUriGetCreateMethod(typeof(TService)));
        il.Emit(OpCodes.Br_S, returnNotSetValueLabel);
        il.MarkLabel(returnNotSetValueLabel);

        il.Return();
    }

    internal enum MethodName
    {
        SendCommand,
        SendCommandWithCallback,
        AddEventHandler,
        RemoveEventHandler,
        SendAsyncAction,
        SendAsyncOperation,
        SendAsyncOperationWithProgress,
        SendTask,
        SendTaskWithCallback,
        Create,
        GetChannelUri,
        SendStreamRequestAsync,
        SendCommandWithStreamsAsync,
        SendDynamicStreamRequestAsync,
        SendTaskWithCancellationTokenAsync
    }
}
