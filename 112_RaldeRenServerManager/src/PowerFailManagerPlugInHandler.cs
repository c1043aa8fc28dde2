/*
 * Connects a power-fail plug-in to the server's safe-state handler. The constructor calls the
 * plug-in's static Initialize and then Register, passing FireEnterSafeState as an Action<int>
 * callback. Dispose calls Unregister and then Exit, the reverse order. The nested
 * PowerFailManagerPlugIn class supplies the method names through nameof and defines the integer
 * status codes the plug-in reports. Its empty methods are not invoked by this handler.
 */
using System;
using RaldeRen.ProcessManagement;
using RaldeRen.ServerManager;

namespace RaldeRen.ServerManager
{
    public class PowerFailManagerPlugInHandler : PlugInHandler, IDisposable
    {
        private Func<PowerFailStatus, System.Threading.Tasks.Task> enterSafeStateFunc;

        public PowerFailManagerPlugInHandler(string assemblyName, Func<PowerFailStatus, System.Threading.Tasks.Task> enterSafeStateFunc) : base(assemblyName)
        {
            this.enterSafeStateFunc = enterSafeStateFunc;

            // With throwExceptions true, a missing plug-in throws TypeLoadException at Initialize,
            // so Register is never attempted. The exception is swallowed here and IsAvailable
            // stays false.
            try
            {
                InvokeNamespaceClassStaticMethod(namespaceName: null!, nameof(PowerFailManagerPlugIn), nameof(PowerFailManagerPlugIn.Initialize), throwExceptions: true);
                InvokeNamespaceClassStaticMethod(namespaceName: null!, nameof(PowerFailManagerPlugIn), nameof(PowerFailManagerPlugIn.Register), throwExceptions: true, new Action<int>(FireEnterSafeState));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The call blocks the plug-in's calling thread until the async safe-state handler
        /// finishes. Status 0 (ExitPlugIn) is ignored, so it never reaches the handler.
        /// </summary>
        void FireEnterSafeState(int status)
        {
            if (status != PowerFailManagerPlugIn.ExitPlugIn)
            {
                enterSafeStateFunc(status.ToPowerFailStatus()).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Gets executed by the runtime management to signal the service to be shut down.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // A new delegate for the same method and instance is passed. Delegate equality
                // compares the target and the method, so it equals the delegate given to Register.
                InvokeNamespaceClassStaticMethod(namespaceName: null!, nameof(PowerFailManagerPlugIn), nameof(PowerFailManagerPlugIn.Unregister), throwExceptions: true, new Action<int>(FireEnterSafeState));
                InvokeNamespaceClassStaticMethod(namespaceName: null!, nameof(PowerFailManagerPlugIn), nameof(PowerFailManagerPlugIn.Exit), throwExceptions: true);
            }
            catch
            {
            }
        }

        // Validity of some symbols is vital so they are deactivated here!
        #pragma warning disable IDE1006 // Namensartikel
        #pragma warning disable IDE0051 // Nicht verwendete private Member entfernen
        #pragma warning disable CA1822  // Leistungsverbesserung: Funktion als statisch markieren.
        /// <summary>
        /// Methods and Definitons for PowerFailManagerPlugIn.PlugIn
        /// </summary>
        internal static class PowerFailManagerPlugIn
        {
            // Parameter
            public const int ExitPlugIn = 0;
            /// <summary>
            /// These values must match the codes the plug-in passes to the callback.
            /// ToPowerFailStatus maps them to PowerFailStatus.
            /// </summary>
            public const int QuickPowerDown = 1;
            public const int PowerDown = 2;
            public const int PowerCritical = 3;
            public const int PowerUp = 4;

            // Exit and PowerFail enable as Methods
            public static void Initialize()
            {
            }

            public static void Register(Action<int> powerfailCallback)
            {
            }

            public static void Unregister(Action<int> powerfailCallback)
            {
            }

            public static void Exit()
            {
            }
        }
        #pragma warning restore IDE1006 // Namensartikel
        #pragma warning restore CA1822  // Leistungsverbesserung: Funktion als statisch markieren.
        #pragma warning restore IDE0051 // Nicht verwendete private Member entfernen
    }
}
