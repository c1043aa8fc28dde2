/*
 * Generates, at run time through Reflection.Emit, a server-side stub type that derives from one of
 * three open generic server base types and wraps a TService instance. CreateStub gets the stub
 * type from CreateStubType, creates it with the service instance, sets an optional name and traces
 * the elapsed time. CreateStubType first tries a file lookup, then, under a lock, a cache shared
 * through BuilderBase; only after both miss does it define the type. The emitted constructor calls
 * the base constructor and then registers every command id found on the interfaces: callbacks,
 * events and, when IsAsync or IsStream holds, the async and stream members. Command ids come from
 * GetCommandId on member names, and base registration methods are found by the names in
 * MethodName.
 */
using System;
using RaldeRen.Communication.NetCommand;
namespace RaldeRen.Communication.NetCommands.Builder
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Reflection.Emit;
    using RaldeRen.Communication.NetCommands.Builder.Extensions;

    public static class StubBuilder
    {
        /// <summary>
        /// A new builder is created on every call, so any reuse comes from the file lookup and the
        /// shared type cache. The cast throws InvalidCastException if the generated stub does not
        /// implement INetCommandClient.
        /// </summary>
        public static INetCommandClient CreateStub<TService>(TService serviceInstance, string name = null)
        {
            var builder = new StubBuilder<TService>();
            return (INetCommandClient)builder.CreateStub(serviceInstance, name);
        }
    }

    public class StubBuilder<TService> : BuilderBase<TService>
    {
        /// <summary>
        /// For example, TService Foo.IBar gives "Foo.IBar.Stub.dll".
        /// </summary>
        protected override string AssemblyFileName
        {
            get { return typeof(TService).FullName + ".Stub.dll"; }
        }

        /// <summary>
        /// This and the next two properties return the base types unclosed, each with three type
        /// parameters.
        /// </summary>
        protected override Type SyncUnconstructedBaseType
        {
            get { return typeof(NetCommandServiceServer<,,>); }
        }

        protected override Type AsyncUnconstructedBaseType
        {
            get { return typeof(AsyncNetCommandServiceServer<,,>); }
        }
        protected override Type StreamUnconstructedBaseType
        {
            get { return typeof(StreamNetCommandServiceServer<,,>); }
        }

        /// <summary>
        /// Passes false to the base, just as StubBuilder(false) does.
        /// </summary>
        public StubBuilder()
            : base(false)
        { }

        public StubBuilder(bool createAssemblyDlls)
            : base(createAssemblyDlls)
        { }

        public StubBuilder(ModuleBuilder moduleBuilder)
            : base(false)
        {
        }

        /// <summary>
        /// Uses ignoreCache true, so the type is always rebuilt here and is not added to the shared
        /// cache.
        /// </summary>
        protected override void OnSaveAssembly()
        {
            CreateStubType(withName: true, ignoreCache: true);
        }

        public object CreateStub(TService serviceInstance, string name = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            // A single argument, to match the one-parameter (TService) constructor emitted by
            // BuildConstructor.
            var constructorParameters = new object[] { serviceInstance };
            Type stubType = CreateStubType(withName: true);
            object stubObject = Activator.CreateInstance(stubType, constructorParameters);
            // A null or empty name leaves the name field untouched.
            if (!string.IsNullOrEmpty(name))
                stubObject.SetNameField(name);
            stopwatch.Stop();
            // The measured time covers the type lookup or build as well as the instantiation.
            TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Informational, ProxyStubBuilderTraceGroups.Stub
                                 , string.Format("Generated stub for interface type '{0}' in {1}ms."
                                                , typeof(TService).Name
                                                , stopwatch.ElapsedMilliseconds));
            return stubObject;
        }

        /// <summary>
        /// Overload resolution prefers this exact one-argument signature over the
        /// optional-parameter overload, and it never bypasses the cache.
        /// </summary>
        public Type CreateStubType(bool withName)
        {
            return CreateStubType(withName, false);
        }

        public Type CreateStubType(bool withName, bool ignoreCache = false)
        {
            Type stubType;
            // With ignoreCache the file lookup is skipped. A type found in a file is returned
            // without touching the cache.
            if (ignoreCache || !TryGetTypeFromFile(false, out stubType))
            {
                // Locks the shared cache's SyncRoot, so the cache check, the build and the Add
                // below happen as one step across builders. If two threads miss together, the
                // second one finds the first one's type cached.
                lock (((System.Collections.ICollection)BuilderBase.builtTypeCache).SyncRoot)
                {
                    if (!ignoreCache && BuilderBase.builtTypeCache.TryGetValue(StubTypeKey, out stubType))
                    {
                        TraceSource.WriteLine(RaldeRen.Diagnostics.DebugTraceLevel.Verbose, ProxyStubBuilderTraceGroups.Stub,
                                             "Resusing cached stub type");
                        return stubType;
                    }
                    // Runs before moduleBuilder, StubTypeName and BaseType are used below.
                    Initialize(ignoreCache);
                    // The parent is given here and set again through SetParent on the next line.
                    TypeBuilder typeBuilder = moduleBuilder.DefineType(StubTypeName, TypeAttributes.Public | TypeAttributes.BeforeFieldInit, BaseType);
                    typeBuilder.SetParent(BaseType);
                    BuildConstructor(typeBuilder);
                    // With withName false, no name field and no GetChannel override are emitted.
                    if (withName)
                    {
                        OverrideGetChannelMethod(typeBuilder);
                    }
                    // CreateTypeInfo seals the type. No members can be added after this.
                    stubType = typeBuilder.CreateTypeInfo().AsType();
                    // Dictionary-style Add throws on a duplicate key. The check-then-add under the
                    // same lock stops that among callers using this path.
                    if (!ignoreCache)
                        BuilderBase.builtTypeCache.Add(StubTypeKey, stubType);
                }
            }

            return stubType;
        }

        /// <summary>
        /// Emits the public constructor (TService serviceInstance). Its body runs the base
        /// constructor first, then one registration call per interface member, so every
        /// registration runs on a base-initialised object.
        /// </summary>
        private void BuildConstructor(TypeBuilder typeBuilder)
        {
            ConstructorBuilder constructorBuilder = typeBuilder.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName,
                    CallingConventions.Standard, new Type[] { typeof(TService) });
            constructorBuilder.DefineParameter(1, ParameterAttributes.None, "serviceInstance");

            // The base type must expose a public instance constructor that takes exactly TService.
            ConstructorInfo baseConstructor = BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public,
                null, new Type[] { typeof(TService) }, null);

            ILGenerator constructorIL = constructorBuilder.GetILGenerator();
            // Argument 0 is this, so argument 1 is serviceInstance.
            constructorIL.LoadThis().LoadArgument(1).Call(baseConstructor);
            var registerCallbackActionMethods = Interfaces
                .GetRegisterCallbackActionMethods();
            foreach (MethodInfo methodInfo in registerCallbackActionMethods)
            {
                MethodBuilder invokeMethod = BuildInvokeRegisterMethod(typeBuilder, methodInfo);
                // Members with a return value register through the Func-based path, the others
                // through the Action-based path. Each uses the matching Invoke method built just
                // above.
                if (methodInfo.HasReturnValue())
                    EmitRegisterCallbackFunction(constructorIL, methodInfo, invokeMethod);
                else
                    EmitRegisterCallbackAction(constructorIL, methodInfo, invokeMethod);
            }
            var eventInfos = Interfaces.GetEvents();
            EmitRegisterEventHandlers(constructorIL, eventInfos);

            if (IsAsync)
            {
                var asyncActionMethodInfos = Interfaces.GetAsyncActionMethods();
                EmitRegisterAsyncActions(constructorIL, asyncActionMethodInfos);
                var asyncOpMethodInfos = Interfaces.GetAsyncOperationMethods();
                EmitRegisterAsyncOperationResults(constructorIL, asyncOpMethodInfos);
                var asyncOpWithProgressMethodInfos = Interfaces.GetAsyncOperationWithProgressMethods();
                EmitRegisterAsyncOperationWithProgressResults(constructorIL, asyncOpWithProgressMethodInfos);
                var taskMethodInfos = Interfaces.GetTaskMethods();
                EmitRegisterTasks(constructorIL, taskMethodInfos);
                var taskwResultMethodInfos = Interfaces.GetTaskWithResultMethods();
                EmitRegisterTasksWithResult(constructorIL, taskwResultMethodInfos);
            }

            if (IsStream)
            {
                var streamParameterMethodInfos = Interfaces.GetStreamParameterMethods();
                EmitRegisterStreamParameterFunctions(constructorIL, streamParameterMethodInfos, typeBuilder);
                var streamTaskResultMethods = Interfaces.GetStreamTaskResultMethods();
                EmitRegisterStreamResultFunctios(constructorIL, streamTaskResultMethods);
            }
            // The registration sequence ends with three no-ops followed by the return.
            constructorIL
                .NoOp()
                .NoOp()
                .NoOp();
            constructorIL.Return();
        }

        /// <summary>
        /// Emits a private method "Invoke"+name(TService service, RegisteredCallbackHandler
        /// handler, object[] args). It calls the register method on the service with args[0], typed
        /// through GetTypedValue, and with a new delegate of the second parameter's type bound to
        /// handler.PostCallback(object). For example, for R(string f, D cb) the body is
        /// service.R(GetTypedValue&lt;string&gt;(args, 0), new D(handler.PostCallback)). D must
        /// have the usual (object, IntPtr) delegate constructor.
        /// </summary>
        private MethodBuilder BuildInvokeRegisterMethod(TypeBuilder typeBuilder, MethodInfo registerMethodInfo)
        {
            Type firstParameterType = registerMethodInfo.GetParameterTypes().ElementAt(0);
            Type registeredCallbackHandlerType = typeof(AsyncNetCommandServiceServer<,,>.RegisteredCallbackHandler)
                                                    .MakeGenericType(NetCommandSerializerType, typeof(TService), CommandEnumType);

            // The return type is void for void register methods and object otherwise, to match the
            // Action or Func it is wrapped in later.
            MethodBuilder invokeMethodBuilder = typeBuilder.DefineMethod("Invoke" + registerMethodInfo.Name,
                             MethodAttributes.Private | MethodAttributes.NewSlot | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.Final,
                             registerMethodInfo.ReturnType == typeof(void) ? typeof(void) : typeof(object),
                             new Type[] { typeof(TService), registeredCallbackHandlerType, typeof(object[]) });
            ILGenerator invokeILGen = invokeMethodBuilder.GetILGenerator();
            MethodInfo extensionGetValue = typeof(ObjectParameterExtension).GetMethod("GetTypedValue", BindingFlags.Static | BindingFlags.Public);
            LocalBuilder parameterVariable = invokeILGen.DeclareLocal(firstParameterType);

            // Argument 3 is the object[] args, because argument 0 is this.
            invokeILGen.NoOp().LoadArgument(3).LoadConstant(0).Call(extensionGetValue.MakeGenericMethod(firstParameterType)).StoreInLocal(parameterVariable);

            Type secondParameterType = registerMethodInfo.GetParameterTypes().ElementAt(1);
            invokeILGen
                .LoadArgument(1).LoadLocal(parameterVariable).LoadArgument(2)
                .FluentEmit(OpCodes.Ldftn, registeredCallbackHandlerType.GetMethod("PostCallback", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(object) }, null))
                .FluentEmit(OpCodes.Newobj, secondParameterType.GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }))
                .CallVirtual(registerMethodInfo);

            // Value-type results are boxed because the method returns object. Reference types pass
            // through unchanged.
            if (registerMethodInfo.ReturnType != typeof(void) && registerMethodInfo.ReturnType.IsValueType)
                invokeILGen.Emit(OpCodes.Box, registerMethodInfo.ReturnType);
            invokeILGen.Return();
            return invokeMethodBuilder;
        }

        private void EmitRegisterCallbackAction(ILGenerator ilGen, MethodInfo registerMI, MethodInfo invokeMI)
        {
            // create and invoke register method -> base.RegisterCallbackAction(commandId, this.InvokeRegisterCallbackAction);
            MethodInfo registerBaseMi = BaseType.GetMethod(MethodName.RegisterCallbackAction.ToString(), BindingFlags.Public | BindingFlags.Instance);
            // The command id comes from the register method's name, so it must resolve through
            // GetCommandId.
            int commandId = GetCommandId(registerMI.Name);
            Type registeredCallbackHandlerType = typeof(AsyncNetCommandServiceServer<,,>.RegisteredCallbackHandler)
                .MakeGenericType(NetCommandSerializerType, typeof(TService), CommandEnumType);
            // The delegate signature (TService, handler, object[]) matches the void Invoke method
            // from BuildInvokeRegisterMethod.
            Type actionType = typeof(Action<,,>).MakeGenericType(typeof(TService), registeredCallbackHandlerType, typeof(object[]));

            ilGen
                .LoadThis().LoadConstant(commandId).LoadThis()
                .FluentEmit(OpCodes.Ldftn, invokeMI)
                .FluentEmit(OpCodes.Newobj, actionType.GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }))
                .Call(registerBaseMi)
                .NoOp();  // patch NoOp for some reason the call gets merged inside the if of the Action
        }

        private void EmitRegisterCallbackFunction(ILGenerator ilGen, MethodInfo registerMI, MethodInfo invokeMI)
        {
            // create and invoke register method -> base.RegisterCallbackFunction(commandId, this.InvokeRegisterCallbackFunction);
            MethodInfo registerBaseMi = BaseType.GetMethod(MethodName.RegisterCallbackFunction.ToString(), BindingFlags.Public | BindingFlags.Instance);
            int commandId = GetCommandId(registerMI.Name);
            Type registeredCallbackHandlerType = typeof(AsyncNetCommandServiceServer<,,>.RegisteredCallbackHandler)
                .MakeGenericType(NetCommandSerializerType, typeof(TService), CommandEnumType);
            // The trailing object in the Func matches the object-returning Invoke method.
            Type funcType = typeof(Func<,,,>).MakeGenericType(typeof(TService), registeredCallbackHandlerType, typeof(object[]), typeof(object));

            ilGen
                .LoadThis().LoadConstant(commandId).LoadThis()
                .FluentEmit(OpCodes.Ldftn, invokeMI)
                .FluentEmit(OpCodes.Newobj, funcType.GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }))
                .Call(registerBaseMi)
                .NoOp();  // patch NoOp for some reason the call gets merged inside the if of the Action
        }

        /// <summary>
        /// For each event, the constructor calls the non-public generic
        /// RegisterEventHandler&lt;TEventArgs&gt;(commandId), closed over the event's argument
        /// type.
        /// </summary>
        private void EmitRegisterEventHandlers(ILGenerator ilGen, IEnumerable<EventInfo> eventInfos)
        {
            MethodInfo registerBaseMi = BaseType.GetMethod(MethodName.RegisterEventHandler.ToString(),
                BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var eventInfo in eventInfos)
            {
                // second parameter (event arguments)
                Type eventArgsType = eventInfo.GetEventArgsType();
                int commandId = GetCommandId(eventInfo.Name);

                ilGen.LoadThis().LoadConstant(commandId).Call(registerBaseMi.MakeGenericMethod(eventArgsType));
            }
        }

        /// <summary>
        /// Each async action registers through a non-generic, non-public
        /// RegisterAsyncAction(commandId).
        /// </summary>
        private void EmitRegisterAsyncActions(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos)
        {
            MethodInfo registerBaseMi = BaseType.GetMethod(MethodName.RegisterAsyncAction.ToString(),
                BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);

                ilGen.LoadThis().LoadConstant(commandId).Call(registerBaseMi);
            }
        }

        private void EmitRegisterAsyncOperationResults(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos)
        {
            EmitRegisterAsyncOperations(ilGen, MethodName.RegisterAsyncOperationResult.ToString(), methodInfos);
        }

        private void EmitRegisterAsyncOperationWithProgressResults(ILGenerator ilGen, IEnumerable<MethodInfo> asyncMethodInfos)
        {
            EmitRegisterAsyncOperations(ilGen, MethodName.RegisterAsyncOperationWithProgressResult.ToString(), asyncMethodInfos);
        }

        /// <summary>
        /// The register method is closed over all generic arguments of the member's return type, in
        /// order. A return type with two generic arguments closes it with both, and one with a
        /// single argument closes it with that one.
        /// </summary>
        private void EmitRegisterAsyncOperations(ILGenerator ilGen, string registerMethodName, IEnumerable<MethodInfo> methodInfos)
        {
            MethodInfo registerBaseMi = BaseType.GetMethod(registerMethodName, BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);
                Type[] genericTypes = methodInfo.ReturnType.GetGenericArguments();
                ilGen.LoadThis().LoadConstant(commandId).Call(registerBaseMi.MakeGenericMethod(genericTypes));
            }
        }

        private void EmitRegisterTasks(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos)
        {
            // RegisterTask has a non-generic and a generic form. This picks the non-generic one,
            // used for members without a result; EmitRegisterTasksWithResult picks the generic
            // one.
            MethodInfo registerBaseMi = BaseType.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(mi => mi.Name == MethodName.RegisterTask.ToString() && !mi.ContainsGenericParameters);

            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);
                ilGen.LoadThis().LoadConstant(commandId).Call(registerBaseMi);
            }
        }

        private void EmitRegisterTasksWithResult(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos)
        {
            MethodInfo registerBaseMi = BaseType.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(mi => mi.Name == MethodName.RegisterTask.ToString() && mi.ContainsGenericParameters);
            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);
                // Only the first generic argument is used. For example, Task<int> gives
                // RegisterTask<int>(commandId).
                Type genericType = methodInfo.ReturnType.GetGenericArguments().First();
                ilGen.LoadThis().LoadConstant(commandId).Call(registerBaseMi.MakeGenericMethod(genericType));
            }
        }

        /// <summary>
        /// For each member that takes an IReadOnlyStream&lt;T&gt;, emits a private factory
        /// CreateReadOnlyStreamProxyN that returns new ReadOnlyStreamProxy&lt;T&gt;(info, service,
        /// client). The constructor then registers that factory as a Func under the member's
        /// command id.
        /// </summary>
        private void EmitRegisterStreamParameterFunctions(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos, TypeBuilder typeBuilder)
        {
            MethodInfo registerMethodInfo = BaseType.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(mi => mi.Name == MethodName.RegisterStreamParameterFunction.ToString() && mi.ContainsGenericParameters);
            // Pre-incremented below, so the factories are named CreateReadOnlyStreamProxy1,
            // CreateReadOnlyStreamProxy2 and so on, and the names stay unique within the type.
            int counter = 0;
            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);
                // T is taken from the first IReadOnlyStream<> parameter. First throws
                // InvalidOperationException if the member has no such parameter.
                var parameterType = methodInfo.GetParameterTypes().First(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IReadOnlyStream<>)).GetGenericArguments().First();
                Type funcType = typeof(Func<,,,>).MakeGenericType(typeof(RemStreamInfo), typeof(IStreamNetCommandService), typeof(ClientInfo), typeof(IReadOnlyStream<>).MakeGenericType(parameterType));

                // create and invoke register method -> base.RegisterStreamParameterFunction<parameterType>(commandId, this.CreateReadOnlyStreamProxy);
                MethodBuilder createStreamProxyMethod = typeBuilder.DefineMethod("CreateReadOnlyStreamProxy" + ++counter,
                                     MethodAttributes.Private | MethodAttributes.HideBySig,
                                     typeof(IReadOnlyStream<>).MakeGenericType(parameterType),
                                     new Type[] { typeof(RemStreamInfo), typeof(IStreamNetCommandService), typeof(ClientInfo) });
                ILGenerator createMethodILGen = createStreamProxyMethod.GetILGenerator();
                LocalBuilder localVariable = createMethodILGen.DeclareLocal(typeof(IReadOnlyStream<>).MakeGenericType(parameterType));

                createMethodILGen.NoOp()
                    .LoadArgument(1)
                    .LoadArgument(2)
                    .LoadArgument(3)
                    .FluentEmit(OpCodes.Newobj, typeof(ReadOnlyStreamProxy<>).MakeGenericType(parameterType).GetConstructor(new Type[] { typeof(RemStreamInfo), typeof(IStreamNetCommandService), typeof(ClientInfo) }))
                    .Emit(OpCodes.Stloc, localVariable);
                // The branch targets the very next instruction, so the factory simply loads the
                // stored proxy and returns it.
                Label returnLabel = createMethodILGen.DefineLabel();
                createMethodILGen.Emit(OpCodes.Br_S, returnLabel);
                createMethodILGen.MarkLabel(returnLabel);
                createMethodILGen.Emit(OpCodes.Ldloc, localVariable);
                createMethodILGen.Emit(OpCodes.Ret);

                // This emits this.RegisterStreamParameterFunction<T>(commandId, new
                // Func<...>(this.CreateReadOnlyStreamProxyN)) into the constructor.
                ilGen.LoadThis().LoadConstant(commandId).LoadThis()
                    .FluentEmit(OpCodes.Ldftn, createStreamProxyMethod)
                    .FluentEmit(OpCodes.Newobj, funcType.GetConstructor(new Type[] { typeof(object), typeof(IntPtr) }))
                    .Call(registerMethodInfo.MakeGenericMethod(parameterType));
            }
        }

        /// <summary>
        /// Stream results need only the command id. The base registration method is non-generic and
        /// non-public.
        /// </summary>
        private void EmitRegisterStreamResultFunctios(ILGenerator ilGen, IEnumerable<MethodInfo> methodInfos)
        {
            var registerMethodInfo = BaseType.GetMethod(MethodName.RegisterStreamResultFunction.ToString(),
                BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (var methodInfo in methodInfos)
            {
                int commandId = GetCommandId(methodInfo.Name);

                // create and invoke register method -> base.RegisterStreamResultFunction(commandId);
                ilGen.LoadThis().LoadConstant(commandId).Call(registerMethodInfo);
            }
        }

        /// <summary>
        /// Emits an override of GetChannel(ChannelClient) that turns the stub's private name field
        /// into a service Uri through a MethodHelper-supplied method. It then returns the
        /// ChannelConnection produced by the channel-client create method for argument 1 and that
        /// Uri.
        /// </summary>
        protected void OverrideGetChannelMethod(TypeBuilder typeBuilder)
        {
            // We need to build this extra field to access it from within the GetChannel method,
            // because ... 
            //      * we cannot use the getter because it is already replaced with a new method called RaldeRen.Stub.<interface-name>.get_ServiceName
            //      * we cannot use the setter because it is abstract (only implemented at the concrete proxy classes), 
            //        but the builder is not (and schould not) inherited from the concrete class.
            FieldBuilder nameFieldBuilder = BuilderBase.BuildPrivateNameField(typeBuilder);

            // Virtual without NewSlot reuses the base slot, so this overrides a base GetChannel
            // with the same signature.
            var mehtodBuilder = typeBuilder.DefineMethod(MethodName.GetChannel.ToString(), MethodAttributes.Virtual | MethodAttributes.Family,
                                                        CallingConventions.Standard, typeof(ChannelConnection),
                                                        new Type[] { typeof(ChannelClient) });
            var ilGen = mehtodBuilder.GetILGenerator();
            ilGen.Emit(OpCodes.Ldarg_0);   // this
            ilGen.Emit(OpCodes.Ldfld, nameFieldBuilder);  // this.fieldBuilder
            ilGen.Emit(OpCodes.Call, MethodHelper.ServiceUriGetCreateMethod(typeof(TService)));  // uriGetCreate(serviceUri)
            // DeclareLocal may come after the instructions already emitted; only the store below
            // needs it.
            LocalBuilder serviceUriVariable = ilGen.DeclareLocal(typeof(Uri));
            ilGen.StoreInLocal(serviceUriVariable);

            ilGen.LoadArgument(1).LoadLocal(serviceUriVariable).Call(MethodHelper.ChannelClientGetCreateChannelMethod())
                .Return();
        }

        /// <summary>
        /// The member names are turned into base method names with ToString(), so each must match a
        /// base method name exactly. Renaming one breaks the reflection lookup.
        /// </summary>
        internal enum MethodName
        {
            RegisterCallbackAction,
            RegisterCallbackFunction,
            RegisterAsyncAction,
            RegisterAsyncOperationResult,
            RegisterAsyncOperationWithProgressResult,
            RegisterEventHandler,
            RegisterTask,
            GetChannel,
            RegisterStreamResultFunction,
            RegisterStreamParameterFunction
        }
    }
}
