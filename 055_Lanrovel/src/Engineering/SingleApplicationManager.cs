/*
 * Lets one running process receive close and activate requests from other processes through .NET
 * Remoting over an IPC channel. The receiving process calls InitializeReceiver once. It registers
 * a server channel and exposes this type as a singleton well-known object under the given name. A
 * sending process calls CloseApplication or ActivateApplication with the same name. These obtain a
 * proxy through GetRemotingObject and invoke the instance methods remotely, which raise the static
 * DoClose or DoActivate events inside the receiving process. Every failure is caught and written
 * to the event log instead of being thrown.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Security.Principal;

namespace Lanrovel.Engineering
{
    public class SingleApplicationManager : MarshalByRefObject
    {
        public void InitializeReceiver(string name)
        {
            try
            {
                IDictionary properties = new Hashtable();
                // The port name includes the current Windows account name, so a sender running
                // under another account computes a different port and cannot reach this receiver.
                properties["portName"] = GetPortName(name);
                // Restricts which clients may connect to the current user's account.
                properties["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                // Exclusive use makes a second process that tries to register the same port fail,
                // and that failure lands in the catch below.
                properties["exclusiveAddressUse"] = true;

                var sinkProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Low };

                var serverChannel = new IpcServerChannel(properties, sinkProvider);
                ChannelServices.RegisterChannel(serverChannel, false);
                // In Singleton mode remoting creates its own instance rather than using this one,
                // which is why the events are static.
                RemotingConfiguration.RegisterWellKnownServiceType(GetType(), name, WellKnownObjectMode.Singleton);
            }
            catch
            {
                WriteLog("Can not register server channel");
            }
        }

        [SecurityCritical]
        public static void CloseApplication(string name)
        {
            try
            {
                var remotingObject = GetRemotingObject(name);
                if (remotingObject != null)
                {
                    remotingObject.OnCloseApplication();
                }
            }
            catch
            {
                WriteLog("Error at sending close event");
            }
        }

        public void OnCloseApplication()
        {
            // Because the event is static, handlers attached anywhere in the receiving process
            // fire, whichever instance remoting created.
            if (DoClose != null) DoClose(this, new EventArgs());
        }

        public static event EventHandler DoClose;

        [SecurityCritical]
        public static void ActivateApplication(string name)
        {
            try
            {
                var remotingObject = GetRemotingObject(name);
                if (remotingObject != null)
                {
                    // This overload sends no arguments, so handlers receive null as Arguments.
                    remotingObject.OnActivateApplication(null);
                }
            }
            catch
            {
                WriteLog("Error at sending activating event");
            }
        }

          [SecurityCritical]
        public static void ActivateApplication(string name, string[] args)
        {
            try
            {
                var remotingObject = GetRemotingObject(name);
                if (remotingObject != null)
                {
                    remotingObject.OnActivateApplication(args);
                }
            }
            catch
            {
                WriteLog("Error at sending activating event");
            }
        }
        public void OnActivateApplication(string[] args)
        {
            if (DoActivate != null) DoActivate(this, new ActivateApplicationArgs(args));
        }

        public static event EventHandler<ActivateApplicationArgs> DoActivate;

        [SecurityCritical]
        private static SingleApplicationManager GetRemotingObject(string name)
        {
            var clientChannel = new IpcClientChannel();
            try
            {

                ChannelServices.RegisterChannel(clientChannel, false);

                // The URL must use the same port name and object URI that InitializeReceiver
                // registered for this name.
                var url = string.Format(CultureInfo.InvariantCulture, "ipc://{0}/{1}", GetPortName(name), name);
                // GetObject only builds a proxy without contacting the receiver, so a missing
                // receiver shows up at the later method call and is caught by the caller.
                return Activator.GetObject(typeof (SingleApplicationManager), url) as SingleApplicationManager;
            }
            finally
            {

                ChannelServices.UnregisterChannel(clientChannel);
            }
        }

        private static string GetPortName(string name)
        {
            // Used when GetCurrent returns null.
            var currentIdentity = "User";
            var windowsIdentity = WindowsIdentity.GetCurrent();
            if (windowsIdentity != null)
                currentIdentity = windowsIdentity.Name;

            return string.Format(CultureInfo.InvariantCulture, "Lanrovel.Engineering.{0}.{1}", currentIdentity, name);
        }

        /// <summary>
        /// Logging errors are swallowed so that reporting a failure can never throw out of the
        /// public methods.
        /// </summary>
        private static void WriteLog(string message)
        {
            try
            {
                EventLogging.WriteLog(EventLogEntryType.Error, message);
            }
            catch
            {
            }
        }
    }

    public class ActivateApplicationArgs : EventArgs
    {
        public ActivateApplicationArgs(System.Collections.Generic.IEnumerable<string> arguments)
        {
            Arguments = arguments;
        }

        public System.Collections.Generic.IEnumerable<string> Arguments { get; private set; }
    }
}
