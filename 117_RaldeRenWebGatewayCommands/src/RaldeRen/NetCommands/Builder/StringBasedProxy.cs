using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;
using RaldeRen.Communication.NetCommand.Commands;
using RaldeRen.Communication.NetCommands.Builder;

namespace RaldeRen.NetCommands.Builder
{
    /// <summary>
    /// Proxy addressed by member name strings; every call looks up its command in the command map,
    /// so an unknown name throws from the map lookup rather than returning a failed task.
    /// </summary>
    internal class StringBasedProxy<TSerializer, TItf, TCmd> : AsyncNetCommandServiceClient<TSerializer, TItf, TCmd>, IStringBasedProxy where TSerializer : AsyncNetCommandSerializer, new()
    {
        private readonly CommandMap commandMap;
        private readonly IDictionary<string, Type> propertyTypes;
        private readonly List<MethodInfo> methodInfos;

        #region Constructors

        public StringBasedProxy(CommandMap cmdMap, IEnumerable<Type> interfaceTypes)
        {
            this.commandMap = cmdMap;
            // ToDictionary throws if two interfaces declare a property with the same name, so the
            // proxy cannot be built over overlapping interfaces.
            this.propertyTypes = interfaceTypes.GetProperties().ToDictionary(pi => pi.Name, mi => mi.PropertyType);
            // Special-name methods (property accessors, event add/remove) are excluded; those
            // members are reached through the get_, set_ and event commands instead.
            this.methodInfos = interfaceTypes.GetMethods().Where(mi => !mi.IsSpecialName).ToList();
        }

        #endregion Constructors

        #region IService Members

        public Task InvokeMethod(string methodName, params object[] parameters)
        {
            // The double cast through object is needed because the map's command type is not
            // statically known to be TCmd.
            var cmd = (TCmd)(object)this.commandMap[methodName];

            return this.SendCmd(cmd, parameters);
        }

        public Task<TResult> InvokeMethod<TResult>(string methodName, params object[] parameters)
        {
            var cmd = (TCmd)(object)this.commandMap[methodName];

            return this.SendCmd<TResult>(cmd, parameters);
        }

        /// <summary>
        /// Unlike InvokeMethod, this goes through SendTask, for service members that themselves
        /// return a task.
        /// </summary>
        public Task<TResult> InvokeAsyncMethod<TResult>(string methodName, params object[] parameters)
        {
            var cmd = (TCmd)(object)this.commandMap[methodName];

            return this.SendTask<TResult>(cmd, parameters);
        }

        public Task<TResult> GetPropertyValue<TResult>(string propertyName)
        {
            // Property commands are keyed by the accessor name, so property X is read through the
            // "get_X" command.
            var cmdName = "get_" + propertyName;
            var cmd = (TCmd)(object)this.commandMap[cmdName];

            return this.SendCmd<TResult>(cmd);
        }

        public Task SetPropertyValue(string propertyName, object value)
        {
            // The value is wrapped in a one-element array so it is sent as the single setter
            // argument.
            var cmdName = "set_" + propertyName;
            var cmd = (TCmd)(object)this.commandMap[cmdName];

            return this.SendCmd(cmd, new[] { value });
        }

        /// <summary>
        /// Adds the event handler
        /// </summary>
        /// <typeparam name="TArgs">Type of event arguments</typeparam>
        /// <param name="eventName">Name of event defined on interface</param>
        /// <param name="handler">EventHandler implementation that receives events raised by the service-side event</param>
        public Task AddEventHandler<TArgs>(string eventName, EventHandler<TArgs> handler) where TArgs : EventArgs
        {
            var cmd = (TCmd)(object)this.commandMap[eventName];

            // We have no guarantee, that AsyncNetCommandServiceClient is thread-safe.
            // So we use Task.Run() to do the complete AddEventHandler() job in a separate thread.
            return Task.Run(() => this.AddEventHandler(cmd, handler));
        }

        /// <summary>
        /// Removes the event handler
        /// </summary>
        /// <typeparam name="TArgs">Type of event arguments</typeparam>
        /// <param name="eventName">Name of event defined on interface</param>
        /// <param name="handler">EventHandler implementation that receives events raised by the service-side event</param>
        public Task RemoveEventHandler<TArgs>(string eventName, EventHandler<TArgs> handler) where TArgs : EventArgs
        {
            var cmd = (TCmd)(object)this.commandMap[eventName];

            // We have no guarantee, that AsyncNetCommandServiceClient is thread-safe.
            // So we use Task.Run() to do the complete RemoveEventHandler() job in a separate thread.
            return Task.Run(() => this.RemoveEventHandler(cmd, handler));
        }

        /// <summary>
        /// Determines if the service has a member with this name. Does not distigunish between property, method, event.
        /// </summary>
        /// <param name="name">name to check</param>
        /// <returns>true if exists, otherwise false</returns>
        public bool HasMember(string name)
        {
            // Property names themselves are not keys; a property shows up here only through its
            // get_ or set_ form.
            return this.commandMap.ContainsKey(name);
        }

        /// <summary>
        /// Gets the MethodInformation for a given method name
        /// </summary>
        /// <param name="methodName">name of the method</param>
        /// <param name="parameterCount">number of accepted parameters</param>
        /// <returns>null if not found, otherwise MethodInfo</returns>
        public MethodInfo GetMethodInfo(string methodName, int parameterCount)
        {
            // Overloads with the same parameter count make SingleOrDefault throw instead of
            // returning null.
            return this.methodInfos
                .Where(mi => mi.Name == methodName)
                .SingleOrDefault(mi => mi.GetParameters().Count() == parameterCount);
        }

        public bool HasPropertySetter(string propertyName)
        {
            var setterCmd = "set_" + propertyName;

            return this.commandMap.ContainsKey(setterCmd);
        }

        public bool HasPropertyGetter(string propertyName)
        {
            var getterCmd = "get_" + propertyName;

            return this.commandMap.ContainsKey(getterCmd);
        }

        public Type GetPropertyType(string propertyName)
        {
            // Throws KeyNotFoundException for a name that is not a property.
            return this.propertyTypes[propertyName];
        }

        #endregion IService Members

        #region Private/protected methods

        private Task SendCmd(TCmd cmd, params object[] parameters)
        {
            // We have no guarantee, that AsyncNetCommandServiceClient is thread-safe.
            // So we have to make SendCommand() (used by the proxy) an async method.
            // Note: DON'T use await to ignore the result callback, the Function wouldn't return!!
            return Task.Run(() => { this.SendCommand(cmd, parameters); });
        }

        private Task<TResult> SendCmd<TResult>(TCmd cmd, params object[] parameters)
        {
            // We have no guarantee, that AsyncNetCommandServiceClient is thread-safe.
            // So we have to make SendCommand() (used by the proxy) an async method.
            return Task.Run(() =>
                {
                    var @return = this.SendCommand(cmd, parameters);
                    // The reply is unpacked inside the task, so a conversion error surfaces as a
                    // faulted task.
                    var result = @return.GetReturnValue<TResult>();

                    return result;
                }
            );
        }

        #endregion Private/protected methods
    }
}
