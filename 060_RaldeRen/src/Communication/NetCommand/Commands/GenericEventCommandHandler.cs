using System;
using System.Reflection;
using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand.Commands
{
    /// <summary>
    /// Dispatches a generic command either to a public method named "On" plus the command name, or
    /// to the delegate behind an event with the command's name.
    /// </summary>
    public class GenericEventCommandHandler
    {
        private INetCommandGeneric genericCommand;
        private MethodInfo methodInfo;
        private EventInfo eventInfo;
        private object instance;
        private object source;

        public GenericEventCommandHandler(object instance, object command)
        {
            genericCommand = command as INetCommandGeneric;
            this.instance = instance;
            this.source = null;
            // If the command is not an INetCommandGeneric or the instance is null, nothing is
            // resolved and CanHandleCommand stays false.
            if (genericCommand != null && this.instance != null)
            {
                // GetMethod with only a name finds public methods only and throws
                // AmbiguousMatchException if that name is overloaded.
                string commandName = genericCommand.Header.CommandName;

                //try to get Event-Methode
                //default: e.g. this.Ping is calling an event called "OnPing"
                methodInfo = this.instance.GetType().GetMethod("On" + commandName);

                if (this.methodInfo == null)
                {
                    //try to get direct attached Event-Methode
                    //e.g. if this.Ping is calling an Event "Ping"
                    methodInfo = GetEventMethod(commandName);
                }
            }
        }

        /// <summary>
        /// Walks up the base types because a non-public instance field declared in a base class is
        /// not returned by GetField on the derived type.
        /// </summary>
        private FieldInfo FindInstanceField(Type instanceType, string name)
        {
            while (instanceType != null)
            {
                // the FieldInfo of the Event (e.g. Ping) 
                FieldInfo info = instanceType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null) return info;
                instanceType = instanceType.BaseType;
            }

            return null;
        }
        private MethodInfo GetEventMethod(string eventHandlerName)
        {
            //e.g. eventHandlerName = "Ping"
            Type instanceType = this.instance.GetType();

            this.eventInfo = instanceType.GetEvent(eventHandlerName); //e.g. finds the Event called Ping            
            if (this.eventInfo == null) return null;

            //e.g. looking for hidden field of event(e.g. Ping)
            //search also in Base Class
            FieldInfo fieldInfo = FindInstanceField(instanceType, eventHandlerName);
            if (fieldInfo == null) return null;

            // From here on, instance is the event's delegate and source is the object that owns
            // the event. A null delegate (no subscribers) leaves methodInfo null.
            source = instance;
            instance = fieldInfo?.GetValue(this.instance); //returns the MulticastDelegate of the field

            return instance?.GetType().GetMethod("Invoke"); //MethodeInfo of invokation
        }

        public bool CanHandleCommand
        {
            get { return this.methodInfo != null || this.eventInfo != null; }
        }
        public void Invoke()
        {
            // Returns silently in two cases: the event exists but its backing field was not found
            // (source still null), or the field was found but holds no delegate.
            if (this.source == null && this.eventInfo != null ||
                this.source != null && this.methodInfo == null) return;

            if (this.methodInfo == null)
            {
                throw new NullReferenceException("this.methodInfo");
            }

            if (genericCommand == null)
            {
                throw new NullReferenceException("this.genericCommand");
            }

            //delegate the call to the eventhandler servant
            ParameterInfo[] parameterInfos = this.methodInfo.GetParameters();
            int copyIndex = 0;
            var callParameters = new object[parameterInfos.Length];

            //copy in the parameters
            foreach (ParameterInfo info in parameterInfos)
            {
                // Out parameters stay null and do not consume a command parameter.
                if ((info.Attributes & ParameterAttributes.Out) == 0)
                {
                    object value = null;
                    // An object-typed first parameter on an event delegate receives the event
                    // owner. copyIndex is not advanced, so the command parameters fill the
                    // remaining slots. Missing command parameters come back as null.
                    if (info.Position == 0 && source != null && info.ParameterType == typeof(object))
                    {
                        value = source;
                    }
                    else
                    {
                        value = genericCommand.GetParameter(copyIndex++);
                    }
                    
                    callParameters[info.Position] = value;
                }
            }

            // For an event, this calls the delegate's Invoke, which runs every subscriber.
            this.methodInfo.Invoke(this.instance, callParameters);
        }
    }
}
