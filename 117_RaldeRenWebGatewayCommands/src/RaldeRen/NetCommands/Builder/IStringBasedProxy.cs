/*
 * Declares a name-based facade over a remote command service client: methods are invoked,
 * properties read or written and events subscribed by passing the member's name, each returning a
 * task. The lookup members at the end answer synchronously, so a caller can check whether a name
 * exists, find a method or inspect a property before it issues the asynchronous remote call.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.NetCommands.Builder
{
    /// <summary>
    /// Represents a <see cref="INetCommandServiceClientAsync"/>-client proxy using methods and members of a <see cref="INetCommandServiceAsync"/> remote object.
    /// </summary>
    public interface IStringBasedProxy : INetCommandServiceClient
    {
        #region Methods
        Task InvokeMethod(string methodName, params object[] parameters);
        Task<TResult> InvokeMethod<TResult>(string methodName, params object[] parameters);
        Task<TResult> InvokeAsyncMethod<TResult>(string methodName, params object[] parameters);
        Task<TResult> GetPropertyValue<TResult>(string propertyName);
        Task SetPropertyValue(string propertyName, object value);
        Task AddEventHandler<TArgs>(string eventName, EventHandler<TArgs> handler) where TArgs : EventArgs;
        Task RemoveEventHandler<TArgs>(string eventName, EventHandler<TArgs> handler) where TArgs : EventArgs;

        bool HasMember(string name);
        /// <summary>
        /// Matches by name and parameter count only, so overloads with the same count but different
        /// parameter types cannot be told apart through this lookup.
        /// </summary>
        MethodInfo GetMethodInfo(string methodName, int parameterCount);
        bool HasPropertySetter(string propertyName);
        bool HasPropertyGetter(string propertyName);
        Type GetPropertyType(string propertyName);
        #endregion

    }
}
