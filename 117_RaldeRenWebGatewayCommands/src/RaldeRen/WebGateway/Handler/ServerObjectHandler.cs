/*
 * Gives a web client access to server-side objects by interface name, keeping one proxy per client
 * request id. The constructor loads the configured assemblies once, filing interface types under
 * their full names for connecting and every other type in a map handed to the serializer.
 * ConnectToServerObject must succeed for a request id before the method, property and event
 * requests with that id can reach the proxy stored in serverObjectProxies. Event subscriptions are
 * tracked in eventHandlerHosts, and raised events come back through HandleEventRaised as commands
 * sent to the client. Dispose calls Exit on each stored proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Diagnostics;
using RaldeRen.NetCommands.Builder;
using RaldeRen.Runtime.System;
using RaldeRen.WebGateway.Communication;
using RaldeRen.WebGateway.Commands.ServerObjects;
using RaldeRen.WebGateway.Diagnostics;

namespace RaldeRen.WebGateway.Handler
{
    /// <summary>
    /// Handles the requests/commands concerning ServerObjects.
    /// </summary>
    internal class ServerObjectHandler : HandlerBase, IDisposable
    {
        /// <summary>
        /// Each member's name is sent to the client as the response's Result string through
        /// ToString(), so renaming a member changes the value the client receives.
        /// </summary>
        private enum Result
        {
            Succeeded,
            NotConnectedWithGivenRequestId,
            AlreadyConnectedWithSameRequestId,
            InterfaceTypeNotFound,
            ChannelIsNotRegistered,
            MethodDoesNotExistOrWrongParamCount,
            PropertyDoesNotExist,
            EventDoesNotExist,
            EventHasNoHandler,
            EventAlreadyHasHandler,
            MissingTypeProperty,
            PropertyHasNoSetter,
            PropertyHasNoGetter,
            ParameterTypeError,
            ParameterCastingError,
            ErroneousParameter
        }

        /// <summary>
        /// Keyed by the client's request id. An entry is added only after its proxy has been
        /// initialized, and the lookup here decides whether a request counts as connected.
        /// </summary>
        private readonly Dictionary<string, IStringBasedProxy> serverObjectProxies = new Dictionary<string, IStringBasedProxy>();

        /// <summary>
        /// Holds only interface types found in the configured assemblies. ConnectToServerObject
        /// resolves the client's full interface name against it.
        /// </summary>
        private Dictionary<string, Type> FullNameToInterfaceType { get; } = new Dictionary<string, Type>();
        /// <summary>
        /// Starts with the listed framework types, and BuildInterfaceTypeCache adds every
        /// non-interface type from the configured assemblies before the dictionary is handed to the
        /// serializer.
        /// </summary>
        private Dictionary<string, Type> FullNameToType { get; } = new Dictionary<string, Type>
        {
            { typeof(bool).FullName, typeof(bool) },
            { typeof(byte).FullName, typeof(byte) },
            { typeof(char).FullName, typeof(char) },
            { typeof(DateTime).FullName, typeof(DateTime) },
            { typeof(decimal).FullName, typeof(decimal) },
            { typeof(double).FullName, typeof(double) },
            { typeof(short).FullName, typeof(short) },
            { typeof(int).FullName, typeof(int) },
            { typeof(long).FullName, typeof(long) },
            { typeof(sbyte).FullName, typeof(sbyte) },
            { typeof(float).FullName, typeof(float) },
            { typeof(string).FullName, typeof(string) },
            { typeof(ushort).FullName, typeof(ushort) },
            { typeof(uint).FullName, typeof(uint) },
            { typeof(ulong).FullName, typeof(ulong) },
            { typeof(Guid).FullName, typeof(Guid) },
            { typeof(Uri).FullName, typeof(Uri) },
        };

        public ServerObjectHandler(ICommandHandler commandHandler, ServerRuntimeClient vwClient, IEnumerable<string> serverObjectAssemblies)
            : base(commandHandler, vwClient)
        {
            // The caches are filled first so FullNameToType already holds the assembly types when
            // it is passed to the serializer on the next line.
            BuildInterfaceTypeCache(serverObjectAssemblies);
            commandHandler.Serializer.AddServerObjectBinder(FullNameToType);
        }

        private void BuildInterfaceTypeCache(IEnumerable<string> serverObjectAssemblies)
        {
            // A null or empty list is logged and leaves only the built-in entries of
            // FullNameToType, so no interface can be connected.
            if (serverObjectAssemblies == null || !serverObjectAssemblies.Any())
            {
                DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.CommandHandling, "No shared ServerObject assemblies configured");
                return;
            }

            foreach (var assemblyPath in serverObjectAssemblies)
            {
                try
                {
                    // A missing path is logged and skipped, and the loop goes on with the
                    // remaining assemblies.
                    if (!File.Exists(assemblyPath))
                    {
                        DebugTrace.WriteLine(DebugTraceLevel.Info, "WebGateway", WebGatewayTraceGroups.CommandHandling, "Configured ServerObject assembly doesn't exist: " + assemblyPath);
                        continue;
                    }

                    // The assembly is loaded from the exact path. Any load or GetTypes failure is
                    // handled by the catch below for this path only.
                    var assembly = Assembly.LoadFile(assemblyPath);
                    foreach (var type in assembly.GetTypes())
                    {
                        if (type.IsInterface)
                        {
                            // Dictionary.Add throws on a full name already present. The catch then
                            // logs it, and the rest of this assembly's types are not added, while
                            // those added earlier stay.
                            FullNameToInterfaceType.Add(type.FullName, type);
                        }
                        else
                        {
                            FullNameToType.Add(type.FullName, type);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged at Error level, and the loop continues with the next
                    // configured path.
                    DebugTrace.WriteLine(DebugTraceLevel.Error, "WebGateway", WebGatewayTraceGroups.CommandHandling, $"Exception occured while searching assembly ('{assemblyPath}') for types: {ex}");
                }
            }
        }

        /// <summary>
        /// Connects to a ServerObject.
        /// </summary>
        /// <param name="qctso">Request/"Query-Command" containing the request id, the full interface name and possibly other information</param>
        /// <returns>Response/"Command" indicating if the webview is successfully connected with the ServerObject</returns>
        public async Task<RConnectToServerObject> ConnectToServerObject(QConnectToServerObject qctso)
        {
            // A request id already in use is rejected before any other check, so an existing proxy
            // is never replaced.
            if (serverObjectProxies.ContainsKey(qctso.RequestID))
            {
                return new RConnectToServerObject
                {
                    Result = Result.AlreadyConnectedWithSameRequestId.ToString()
                };
            }

            // The lookup uses the default string comparer, so the full name must match exactly,
            // including case.
            if (!FullNameToInterfaceType.TryGetValue(qctso.FullInterfaceName, out Type interfaceType))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.CommandHandling, $"Interface type with full name '{qctso.FullInterfaceName}' not found");
                return new RConnectToServerObject
                {
                    Result = Result.InterfaceTypeNotFound.ToString()
                };
            }

            // The interface must have a registered channel on the client before a proxy is built
            // for it.
            if (!raldeRenClient.ChannelClient.IsChannelRegistered(interfaceType))
            {
                return new RConnectToServerObject
                {
                    Result = Result.ChannelIsNotRegistered.ToString()
                };
            }

            StringBasedProxyBuilder proxyBuilder = new StringBasedProxyBuilder(interfaceType);
            IStringBasedProxy proxy = proxyBuilder.CreateProxy();
            // Initialization is given a 10-second timeout. If it throws, the exception propagates
            // and nothing is stored for the request id.
            await proxy.InitializeAsync((ChannelClient)raldeRenClient.ChannelClient, TimeSpan.FromSeconds(10)).AsTask().ConfigureAwait(false);

            serverObjectProxies.Add(qctso.RequestID, proxy);

            return new RConnectToServerObject
            {
                Succeeded = true,
                Result = Result.Succeeded.ToString()
            };
        }

        /// <summary>
        /// Invokes a ServerObject method.
        /// </summary>
        /// <param name="qisom">Request/"Query-Command" containing the request id, the method name and the method parameters</param>
        /// <returns>Response/"Command" containing possibly the return value of the method</returns>
        public async Task<RInvokeServerObjectMethod> InvokeServerObjectMethod(QInvokeServerObjectMethod qisom)
        {
            if (!serverObjectProxies.TryGetValue(qisom.RequestID, out IStringBasedProxy proxy))
            {
                return new RInvokeServerObjectMethod
                {
                    Result = Result.NotConnectedWithGivenRequestId.ToString()
                };
            }

            // A null parameter list passes this check because the null-conditional result is
            // compared with true. A single value the serializer reports as an error type rejects
            // the whole call.
            if (qisom.ParameterValues?.Any(v => commandHandler.Serializer.IsErrorType(v)) == true)
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.CommandHandling, "Erroneous parameter received from webclient");
                return new RInvokeServerObjectMethod
                {
                    Result = Result.ErroneousParameter.ToString()
                };
            }

            // The method is resolved by name and argument count, with a null list counting as 0.
            // For example, "Foo" with two values looks for a two-parameter "Foo".
            MethodInfo methodInfo = proxy.GetMethodInfo(qisom.MethodName, qisom.ParameterValues?.Count ?? 0);
            if (methodInfo == null)
            {
                return new RInvokeServerObjectMethod
                {
                    Result = Result.MethodDoesNotExistOrWrongParamCount.ToString()
                };
            }

            object[] convertedParameterValues;
            try
            {
                // Any exception thrown while converting is turned into ParameterCastingError. This
                // covers a malformed Guid string or a value that Convert.ChangeType cannot handle.
                convertedParameterValues = ConvertMethodParameters(qisom.ParameterValues, methodInfo);
            }
            catch
            {
                return new RInvokeServerObjectMethod
                {
                    Result = Result.ParameterCastingError.ToString()
                };
            }

            object returnValue;
            // A name ending in "Async" is invoked through InvokeAsyncMethod. If that returns an
            // AsyncStatus, it is replaced with null before being sent to the client.
            if (qisom.MethodName.EndsWith("Async"))
            {
                returnValue = await proxy.InvokeAsyncMethod<object>(qisom.MethodName, convertedParameterValues).ConfigureAwait(false);
                if (returnValue is AsyncStatus)
                {
                    returnValue = null;
                }
            }
            else
            {
                returnValue = await proxy.InvokeMethod<object>(qisom.MethodName, convertedParameterValues).ConfigureAwait(false);
            }

            return new RInvokeServerObjectMethod
            {
                Value = returnValue,
                Result = Result.Succeeded.ToString()
            };
        }

        /// <summary>
        /// Pairs each received value with the declared parameter type at the same position, and Zip
        /// stops at the shorter sequence. A null list yields an empty array.
        /// </summary>
        private object[] ConvertMethodParameters(IEnumerable<object> parameterValues, MethodInfo methodInfo)
        {
            if (parameterValues == null)
            {
                return new object[0];
            }

            IEnumerable<Type> parameterTypes = methodInfo.GetParameters().Select(p => p.ParameterType);
            var convertedParameterValues = parameterValues
                .Zip(parameterTypes, (value, type) => new { Value = value, Type = type })
                .Select(a =>
                {
                    object retValue;
                    if (a.Type == typeof(Guid))
                    {
                        // Guid and Uri arguments must arrive as strings. Any other value type
                        // makes the cast throw, and a malformed string makes the constructor
                        // throw.
                        retValue = new Guid((string)a.Value);
                    }
                    else if (a.Type == typeof(Uri))
                    {
                        retValue = new Uri((string)a.Value);
                    }
                    else if (a.Type.IsEnum)
                    {
                        // Enum.ToObject takes an integral value, so an enum argument sent as 1
                        // becomes the member with value 1. A non-integral value throws.
                        retValue = Enum.ToObject(a.Type, a.Value);
                    }
                    else
                    {
                        // Other types go through IConvertible. For example, a long 42 becomes int
                        // 42 for an int parameter, and null for a value-type parameter throws.
                        retValue = Convert.ChangeType(a.Value, a.Type);
                    }

                    return retValue;
                });

            // ToArray runs the deferred Select here, so conversion exceptions surface inside the
            // caller's try block instead of later.
            return convertedParameterValues.ToArray();
        }

        /// <summary>
        /// Gets the value of a ServerObject property.
        /// </summary>
        /// <param name="qgsopv">Request/"Query-Command" containing the request id and the property name</param>
        /// <returns>Response/"Command" containing possibly the value of the ServerObject property</returns>
        public async Task<RGetServerObjectPropertyValue> GetServerObjectPropertyValue(QGetServerObjectPropertyValue qgsopv)
        {
            if (!serverObjectProxies.TryGetValue(qgsopv.RequestID, out IStringBasedProxy proxy))
            {
                return new RGetServerObjectPropertyValue
                {
                    Result = Result.NotConnectedWithGivenRequestId.ToString()
                };
            }

            // A property without a getter is rejected before any call to the proxy.
            if (!proxy.HasPropertyGetter(qgsopv.PropertyName))
            {
                return new RGetServerObjectPropertyValue
                {
                    Result = Result.PropertyHasNoGetter.ToString()
                };
            }

            // The value comes back as object and is placed into the response unchanged.
            object propertyValue = await proxy.GetPropertyValue<object>(qgsopv.PropertyName).ConfigureAwait(false);

            return new RGetServerObjectPropertyValue
            {
                Value = propertyValue,
                Result = Result.Succeeded.ToString()
            };
        }

        /// <summary>
        /// Sets the value of a ServerObject property.
        /// </summary>
        /// <param name="qssopv">Request/"Query-Command" containing the request id, the property name and the property value</param>
        /// <returns>Response/"Command" indicating if setting the property worked</returns>
        public async Task<RSetServerObjectPropertyValue> SetServerObjectPropertyValue(QSetServerObjectPropertyValue qssopv)
        {
            if (!serverObjectProxies.TryGetValue(qssopv.RequestID, out IStringBasedProxy proxy))
            {
                return new RSetServerObjectPropertyValue()
                {
                    Result = Result.NotConnectedWithGivenRequestId.ToString()
                };
            }

            // The error-type check runs before the setter check, so an erroneous value is reported
            // even for a property that has no setter.
            if (commandHandler.Serializer.IsErrorType(qssopv.PropertyValue))
            {
                DebugTrace.WriteLine(DebugTraceLevel.Warning, "WebGateway", WebGatewayTraceGroups.CommandHandling, "Erroneous parameter received from webclient");
                return new RSetServerObjectPropertyValue
                {
                    Result = Result.ErroneousParameter.ToString()
                };
            }

            if (!proxy.HasPropertySetter(qssopv.PropertyName))
            {
                return new RSetServerObjectPropertyValue
                {
                    Result = Result.PropertyHasNoSetter.ToString()
                };
            }

            // Values are forwarded as received, except for enum-typed properties.
            object valueToSend = qssopv.PropertyValue;
            Type propertyType = proxy.GetPropertyType(qssopv.PropertyName);
            if (propertyType.IsEnum)
            {
                // Enum properties are sent as Int32; for example, a received 2L becomes int 2. A
                // conversion failure here is not caught and propagates to the caller.
                valueToSend = Convert.ToInt32(qssopv.PropertyValue);
            }

            await proxy.SetPropertyValue(qssopv.PropertyName, valueToSend).ConfigureAwait(false);

            return new RSetServerObjectPropertyValue
            {
                Result = Result.Succeeded.ToString()
            };
        }
        
        /// <summary>
        /// Adds a handler for events of a ServerObject.
        /// </summary>
        /// <param name="qasoeh">Request/"Query-Command" containing the request id and the event name</param>
        /// <returns>Response/"Command" indicating if adding the event handler worked</returns>
        public async Task<RAddServerObjectEventHandler> AddServerObjectEventHandler(QAddServerObjectEventHandler qasoeh)
        {
            if (!serverObjectProxies.TryGetValue(qasoeh.RequestID, out IStringBasedProxy proxy))
            {
                return new RAddServerObjectEventHandler
                {
                    Result = Result.NotConnectedWithGivenRequestId.ToString()
                };
            }

            // Only one handler is allowed per request id and event name, keyed by the two strings
            // concatenated.
            if (eventHandlerHosts.ContainsKey(qasoeh.RequestID + qasoeh.EventName))
            {
                return new RAddServerObjectEventHandler
                {
                    Result = Result.EventAlreadyHasHandler.ToString()
                };
            }

            // HasMember is checked by name only after the duplicate check, so a repeated
            // subscription reports EventAlreadyHasHandler first.
            if (!proxy.HasMember(qasoeh.EventName))
            {
                return new RAddServerObjectEventHandler
                {
                    Result = Result.EventDoesNotExist.ToString()
                };
            }

            SOEventHandlerHost host = new SOEventHandlerHost(this, qasoeh.RequestID, qasoeh.EventName);
            // The host is stored so RemoveServerObjectEventHandler can later pass the same
            // delegate instance back to the proxy.
            eventHandlerHosts.Add(qasoeh.RequestID + qasoeh.EventName, host);
            await proxy.AddEventHandler<EventArgs>(qasoeh.EventName, host.EventHandler).ConfigureAwait(false);

            return new RAddServerObjectEventHandler
            {
                Result = Result.Succeeded.ToString()
            };
        }

        /// <summary>
        /// Removes a handler for events of a ServerObject, which was added before by <see cref="AddServerObjectEventHandler"/>.
        /// </summary>
        /// <param name="qrsoeh">Request/"Query-Command" containing the request id and the event name</param>
        /// <returns>Response/"Command" indicating if removing the event handler worked</returns>
        public async Task<RRemoveServerObjectEventHandler> RemoveServerObjectEventHandler(QRemoveServerObjectEventHandler qrsoeh)
        {
            if (!serverObjectProxies.TryGetValue(qrsoeh.RequestID, out IStringBasedProxy proxy))
            {
                return new RRemoveServerObjectEventHandler
                {
                    Result = Result.NotConnectedWithGivenRequestId.ToString()
                };
            }

            // An unknown event name is reported before the handler lookup, so it yields
            // EventDoesNotExist rather than EventHasNoHandler.
            if (!proxy.HasMember(qrsoeh.EventName))
            {
                return new RRemoveServerObjectEventHandler
                {
                    Result = Result.EventDoesNotExist.ToString()
                };
            }

            if (!eventHandlerHosts.ContainsKey(qrsoeh.RequestID + qrsoeh.EventName))
            {
                return new RRemoveServerObjectEventHandler
                {
                    Result = Result.EventHasNoHandler.ToString()
                };
            }

            SOEventHandlerHost host = eventHandlerHosts[qrsoeh.RequestID + qrsoeh.EventName];
            // The stored host's delegate is used because removal needs the same delegate instance
            // that was added. The entry is dropped only after the proxy call returns.
            await proxy.RemoveEventHandler<EventArgs>(qrsoeh.EventName, host.EventHandler).ConfigureAwait(false);
            eventHandlerHosts.Remove(qrsoeh.RequestID + qrsoeh.EventName);

            return new RRemoveServerObjectEventHandler
            {
                Result = Result.Succeeded.ToString()
            };
        }

        /// <summary>
        /// Binds a request id and event name to one delegate. The delegate is created once in the
        /// constructor, so the same instance is used both when subscribing and when unsubscribing.
        /// </summary>
        private class SOEventHandlerHost
        {
            private readonly ServerObjectHandler parent;

            public EventHandler<EventArgs> EventHandler { get; }
            public string RequestId { get; }
            public string EventName { get; }

            public SOEventHandlerHost(ServerObjectHandler parent, string requestId, string eventName)
            {
                this.parent = parent;
                RequestId = requestId;
                EventName = eventName;
                // A method group conversion creates the delegate, and the getter then returns that
                // same instance on every access.
                EventHandler = HandleEventRaised;
            }

            private void HandleEventRaised(object sender, EventArgs eventArgs)
            {
                // The request id and event name captured at subscription are passed along, so the
                // parent can address the right client request.
                parent.HandleEventRaised(RequestId, EventName, sender, eventArgs);
            }
        }

        /// <summary>
        /// Keyed by request id concatenated with event name. It is filled by
        /// AddServerObjectEventHandler and emptied by RemoveServerObjectEventHandler.
        /// </summary>
        private readonly Dictionary<string, SOEventHandlerHost> eventHandlerHosts = new Dictionary<string, SOEventHandlerHost>();

        /// <summary>
        /// Will be called by the event handler SOEventHandlerHost.HandleEventRaised that was added in <see cref="AddServerObjectEventHandler"/>.
        /// </summary>
        private void HandleEventRaised(string requestId, string eventName, object sender, EventArgs eventArgs)
        {
            // An event for a request id that has no stored proxy is dropped without sending
            // anything.
            if (!serverObjectProxies.ContainsKey(requestId))
            {
                return;
            }


            // The event args object is placed into the command as received, and serializing it is
            // left to the command handler.
            ServerObjectEventRaised serverObjectEventRaised = new ServerObjectEventRaised
            {
                RequestID = requestId,
                EventName = eventName,
                EventArgs = eventArgs
            };

            // The command is sent to the client without awaiting a reply.
            commandHandler.SendCommand(serverObjectEventRaised);
        }

        public void Dispose()
        {
            foreach (var proxy in serverObjectProxies.Values)
            {
                // Exit is called on each stored proxy. Neither dictionary is cleared here.
                proxy.Exit();
            }
        }
    }
}
