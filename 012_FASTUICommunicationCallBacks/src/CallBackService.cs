/*
 * Connects handler methods from four callback services, plus a logging handler, to a native
 * communication library through P/Invoke. Each Init*CallBacks method wraps a handler in a register
 * delegate and an unregister delegate and stores both in public fields. The Register* and
 * UnRegister* methods pass one of those fields, with a callback type, to the native library, so
 * Init must run before Register. Two native interfaces are handled separately: the ComServer
 * interface for function view, license manager, alarm handling and asset manager, and the
 * FastFrame interface for logging, each with its own open and close. Flags or null checks make
 * every Init step and every open and close run at most once per instance, while registering is
 * guarded for only three of the ComServer callback types.
 */
using FAST.UI.Communication.CallBacks.Contracts;
using FAST.UI.Interfaces.Enums;
using FAST.UI.Logging.Contracts;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts.LLM;
using System;

using System.Runtime.InteropServices;

namespace FAST.UI.Communication.CallBacks
{
    /// <summary>
    /// The flags below belong to each instance, so two instances would each open the native
    /// interfaces and register their own delegates.
    /// </summary>
    public class CallBackService : ICallBackService
    {
        /// <summary>
        /// These public delegate fields are what native code receives. Each Init method fills a
        /// Register/UnRegister pair that wraps the same handler method in two distinct delegate
        /// instances. Each field must keep holding its delegate for as long as the native side may
        /// call it.
        /// </summary>
        public RegisterCallBackFunction RegisterCallBackFunctionViewFunction;
        public UnRegisterCallBackFunction UnRegisterCallBackFunctionViewFunction;

        public RegisterCallBackFunction RegisterCallBackAlarmHandlingFunction;
        public UnRegisterCallBackFunction UnRegisterCallBackAlarmHandlingFunction;

        public RegisterCallBackFunction RegisterCallBackLicenseManagerFunction;
        public UnRegisterCallBackFunction UnRegisterCallBackLicenseManagerFunction;


        public RegisterCallBackFunction RegisterCallBackAssetManagerFunction;
        public UnRegisterCallBackFunction UnRegisterCallBackAssetManagerFunction;



        /// <summary>
        /// The logging pair uses its own delegate types and is passed only to the FastFrame
        /// register and unregister imports, never to the ComServer ones.
        /// </summary>
        public FastFrameLemRegisterCallBackFunction FastFrameLoggingRegisterCallBackFunction;
        public FastFrameLemUnRegisterCallBackFunction FastFrameLoggingUnRegisterCallBackFunction;



        /// <summary>
        /// StdCall matches the calling convention declared on the register and unregister imports.
        /// The native side calls the handler with two raw pointers and receives the int it returns.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int FastFrameLemRegisterCallBackFunction(IntPtr pLength, IntPtr pData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int FastFrameLemUnRegisterCallBackFunction(IntPtr pLength, IntPtr pData);



        /// <summary>
        /// These two delegate types have identical signatures but are distinct types. A register
        /// field therefore cannot be handed to an unregister import, or the reverse, without a
        /// conversion.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int RegisterCallBackFunction(IntPtr pLength, IntPtr pData);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int UnRegisterCallBackFunction(IntPtr pLength, IntPtr pData);




        private readonly ILogger _logger;
        private readonly ICallBackLEMService _callBackLEMService;
        private readonly ICallBackLMHService _callBackLMHService;
        private readonly ICallBackLLMService _callBackLLMService;
        private readonly ICallBackLAMService _callBackLAMService;
        /// <summary>
        /// The open and close flags for the ComServer interface are independent and never reset.
        /// After the first call, OpenCallBackInterface returns 0 without calling native code, even
        /// after a close, so the interface cannot be reopened on this instance.
        /// </summary>
        private bool CallBackInterfaceOpended = false;
        private bool CallBackInterfaceClosed = false;

        /// <summary>
        /// Each callback type has two flags: the Init flag guards building the delegates, and the
        /// Register flag guards the native register call. The asset manager type has no flags;
        /// InitLAMCallBacks checks its field for null and RegisterLAMCallBacks has no guard.
        /// </summary>
        private bool InitLLMCallBacksDone = false;
        private bool RegisterLLMCallBacksDone = false;

        private bool InitLEMCallBacksDone = false;
        private bool RegisterLEMCallBacksDone = false;

        private bool InitLMHCallBacksDone = false;
        private bool RegisterLMHCallBacksDone = false;



        /// <summary>
        /// Same one-shot pattern for the separate FastFrame logging interface, with open and close
        /// tracked independently.
        /// </summary>
        private bool CallBackLoggingInterfaceOpended = false;
        private bool CallBackLoggingInterfaceClosed = false;



        /// <summary>
        /// Only stores the dependencies and logs. No native call happens here, so nothing is
        /// registered until one of the Init*Service methods runs.
        /// </summary>
        public CallBackService(ILogger logger, ICallBackLEMService callBackLEMService, ICallBackLMHService callBackLMHService, ICallBackLLMService callBackLLMService, ICallBackLAMService callBackLAMService)
        {
            _logger = logger;
            _logger.Log("CallBackService ctor", LogType.STANDARD);

            
            _callBackLLMService = callBackLLMService;
            _callBackLMHService = callBackLMHService;
            _callBackLEMService = callBackLEMService;
            _callBackLAMService = callBackLAMService;

          
        }



        /// <summary>
        /// Full setup: builds the delegates for all four ComServer callback types, opens the
        /// ComServer interface once, registers all four, then sets up the logging interface. If
        /// another Init*Service ran earlier, the guarded steps return early, but
        /// RegisterLAMCallBacks and RegisterLoggingCallBacks call native code again.
        /// </summary>
        public void InitLEMCallBackService()
        {
            InitLLMCallBacks();
            InitLMHCallBacks();
            InitLEMCallBacks();            
            InitLAMCallBacks();
            // Open runs after every delegate exists and before any register call. Its returned
            // status is discarded here.
            OpenCallBackInterface();
            RegisterLLMCallBacks();
            RegisterLMHCallBacks();
            RegisterLEMCallBacks();
            RegisterLAMCallBacks();
            // The logging interface is set up last, after all ComServer registrations.
            InitLoggingCallBackService();
            

            
        }



        /// <summary>
        /// Sets up only the function view callback. The order Init, Open, Register matters because
        /// Register passes the field that Init fills.
        /// </summary>
        public void InitLMHCallBackService()
        {
            InitLMHCallBacks();
            OpenCallBackInterface();
            RegisterLMHCallBacks();
        }



        /// <summary>
        /// Sets up only the license manager callback, in the same Init, Open, Register order.
        /// </summary>
        public void InitLLMCallBackService()
        {
            InitLLMCallBacks();
            OpenCallBackInterface();
            RegisterLLMCallBacks();
        }


        /// <summary>
        /// Sets up only the asset manager callback. Unlike the other single-type setups, every call
        /// registers the delegate with the native library again, because RegisterLAMCallBacks has
        /// no flag.
        /// </summary>
        public void InitLAMCallBackService()
        {
            InitLAMCallBacks();
            OpenCallBackInterface();
            RegisterLAMCallBacks();
        }



        /// <summary>
        /// Sets up the FastFrame logging interface, which is separate from the ComServer interface.
        /// On repeated calls only the register step reaches native code again.
        /// </summary>
        public void InitLoggingCallBackService()
        {
            InitLoggingCallBacks();
            OpenLoggingCallBackInterface();
            RegisterLoggingCallBacks();
        }




        /// <summary>
        /// Guarded like InitLLMCallBacks: replacing a field would drop the only reference to a
        /// delegate the library may still hold.
        /// </summary>
        public void InitLEMCallBacks()
        {
            if (InitLEMCallBacksDone == true)
                return;
            // The flag is set before the delegates are built, so a second call returns early even
            // if this one is still running.
            InitLEMCallBacksDone = true;

            //---------------------AlarmHandling-------------------------

            _logger.Log("InitCallBacks : RegisterCallBackFunction CallBackAlarmHandlingFunction", LogType.STANDARD);

            // Both delegates target CallBackAlarmHandlingFunction. Unregistering later passes the
            // second instance, not the one that was registered.
            RegisterCallBackAlarmHandlingFunction = new RegisterCallBackFunction(_callBackLEMService.CallBackAlarmHandlingFunction);

            _logger.Log("InitCallBacks : UnRegisterCallBackFunction CallBackAlarmHandlingFunction", LogType.STANDARD);
            UnRegisterCallBackAlarmHandlingFunction = new UnRegisterCallBackFunction(_callBackLEMService.CallBackAlarmHandlingFunction);

        }



        /// <summary>
        /// Same guarded pattern as InitLEMCallBacks, for the function view handler of the LMH
        /// service.
        /// </summary>
        public void InitLMHCallBacks()
        {
            if (InitLMHCallBacksDone == true)
                return;
            InitLMHCallBacksDone = true;

            //--------------------CallBacksFunctionView---------------------
            _logger.Log("InitCallBacks : RegisterCallBackFunction CallBackFunctionViewFunction", LogType.STANDARD);
            RegisterCallBackFunctionViewFunction = new RegisterCallBackFunction(_callBackLMHService.CallBackFunctionViewFunction);

            _logger.Log("InitCallBacks : UnRegisterCallBackFunction CallBackFunctionViewFunction", LogType.STANDARD);
            UnRegisterCallBackFunctionViewFunction = new UnRegisterCallBackFunction(_callBackLMHService.CallBackFunctionViewFunction);
           

        }



        /// <summary>
        /// Same guarded pattern, for the license manager handler of the LLM service.
        /// </summary>
        public void InitLLMCallBacks()
        {
            if (InitLLMCallBacksDone == true)
                return;
            InitLLMCallBacksDone = true;

            //---------------------License Manager-------------------------

            _logger.Log("InitCallBacks : RegisterCallBackFunction CallBackLicenseManagerFunction", LogType.STANDARD);
            RegisterCallBackLicenseManagerFunction = new RegisterCallBackFunction(_callBackLLMService.CallBackLicenseManagerFunction);

            _logger.Log("InitCallBacks : UnRegisterCallBackFunction CallBackLicenseManagerFunction", LogType.STANDARD);
            UnRegisterCallBackLicenseManagerFunction = new UnRegisterCallBackFunction(_callBackLLMService.CallBackLicenseManagerFunction);

        }




        public void InitLAMCallBacks()
        {
            // This guard checks that the register field is non-null instead of using a flag. The
            // unregister field is assigned right after it, so both are set together on the first
            // call.
            if (RegisterCallBackAssetManagerFunction != null)
                return;

            //---------------------Asset Manager-------------------------

            _logger.Log("InitCallBacks : RegisterCallBackFunction CallBackAssetManagerFunction", LogType.STANDARD);
            RegisterCallBackAssetManagerFunction = new RegisterCallBackFunction(_callBackLAMService.CallBackAssetManagerFunction);

            _logger.Log("InitCallBacks : UnRegisterCallBackFunction CallBackAssetManagerFunction", LogType.STANDARD);            
            UnRegisterCallBackAssetManagerFunction = new UnRegisterCallBackFunction(_callBackLAMService.CallBackAssetManagerFunction);

        }




        public void InitLoggingCallBacks()
        {
            // Guarded by a null check in the same way. The logging handler comes from the LEM
            // service, not from a service of its own.
            if (FastFrameLoggingRegisterCallBackFunction != null)
                return;

            _logger.Log("InitCallBacks : FastFrameLoggingRegisterCallBackFunction CallBackLoggingHandlingFunction", LogType.STANDARD);

            FastFrameLoggingRegisterCallBackFunction = new FastFrameLemRegisterCallBackFunction(_callBackLEMService.CallBackLoggingHandlingFunction);

            _logger.Log("InitCallBacks : FastFrameLoggingUnRegisterCallBackFunction CallBackLoggingHandlingFunction", LogType.STANDARD);

            FastFrameLoggingUnRegisterCallBackFunction = new FastFrameLemUnRegisterCallBackFunction(_callBackLEMService.CallBackLoggingHandlingFunction);

        }



        /// <summary>
        /// Returns the native status from the first call; later calls return 0 without touching
        /// native code.
        /// </summary>
        public int OpenCallBackInterface()
        {
            if (CallBackInterfaceOpended == true)
                return 0;
            // The flag is set before the native call, so a nonzero status on the first attempt is
            // not retried by any later call.
            CallBackInterfaceOpended = true;


            int errorStatus = CallBackNativeMethods.FastFrameComServerOpenCallBackInterface();
            _logger.Log(String.Format("OpenCallBackInterface : FastFrameComServerOpenCallBackInterface {0}", errorStatus), LogType.STANDARD);


            
            return errorStatus;
        }



        /// <summary>
        /// Registers the alarm handling delegate under ALARM_HANDLING and discards the native
        /// status. If InitLEMCallBacks has not run, the field is null and is marshalled as a null
        /// function pointer.
        /// </summary>
        public void RegisterLEMCallBacks()
        {
            if (RegisterLEMCallBacksDone == true)
                return;
            RegisterLEMCallBacksDone = true;

            _logger.Log("RegisterCallBacks : FastFrameComServerRegisterCallBackFunction AlarmHandling", LogType.STANDARD);

            CallBackNativeMethods.FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.ALARM_HANDLING, RegisterCallBackAlarmHandlingFunction);
        }


        /// <summary>
        /// Has no flag, so each call registers the asset manager delegate again. The native status
        /// is dropped.
        /// </summary>
        public void RegisterLAMCallBacks()
        {
            _logger.Log("RegisterCallBacks : FastFrameComServerRegisterCallBackFunction AssetManager", LogType.STANDARD);

            CallBackNativeMethods.FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.ASSET_MANAGER, RegisterCallBackAssetManagerFunction);
        }


        /// <summary>
        /// Same once-only pattern, registering the license manager delegate under LICENSE_MANAGER.
        /// </summary>
        public void RegisterLLMCallBacks()
        {
            if (RegisterLLMCallBacksDone == true)
                return;
            RegisterLLMCallBacksDone = true;



            _logger.Log("RegisterCallBacks : FastFrameComServerRegisterCallBackFunction LicenseManager", LogType.STANDARD);

            CallBackNativeMethods.FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.LICENSE_MANAGER, RegisterCallBackLicenseManagerFunction);
        }


        /// <summary>
        /// Same once-only pattern, registering the function view delegate under FUNCTION_VIEW.
        /// </summary>
        public void RegisterLMHCallBacks()
        {
            if (RegisterLMHCallBacksDone == true)
                return;
            RegisterLMHCallBacksDone = true;

            _logger.Log("RegisterCallBacks : FastFrameComServerRegisterCallBackFunction FunctionView", LogType.STANDARD);

            
            CallBackNativeMethods.FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.FUNCTION_VIEW, RegisterCallBackFunctionViewFunction);

           
        }




        /// <summary>
        /// The unregister methods have no guard, so every call reaches native code. They pass the
        /// UnRegister field for the type, which the matching Init method must have built.
        /// </summary>
        public void UnRegisterLMHCallBacks()
        {
            _logger.Log("UnRegisterCallBacks : FastFrameComServerUnRegisterCallBackFunction FunctionView", LogType.STANDARD);

            
            CallBackNativeMethods.FastFrameComServerUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.FUNCTION_VIEW, UnRegisterCallBackFunctionViewFunction);
        }


        /// <summary>
        /// Passes the license manager unregister delegate, a different instance from the one that
        /// was registered.
        /// </summary>
        public void UnRegisterLLMCallBacks()
        {
            _logger.Log("UnRegisterCallBacks : FastFrameComServerUnRegisterCallBackFunction LicenseManager", LogType.STANDARD);


            CallBackNativeMethods.FastFrameComServerUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.LICENSE_MANAGER, UnRegisterCallBackLicenseManagerFunction);
        }




        /// <summary>
        /// Passes the alarm handling unregister delegate under ALARM_HANDLING.
        /// </summary>
        public void UnRegisterLEMCallBacks()
        {
            _logger.Log("UnRegisterCallBacks : FastFrameComServerUnRegisterCallBackFunction AlarmHandling", LogType.STANDARD);

            CallBackNativeMethods.FastFrameComServerUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.ALARM_HANDLING, UnRegisterCallBackAlarmHandlingFunction);
        }





        /// <summary>
        /// Passes the asset manager unregister delegate; its field is assigned only once
        /// InitLAMCallBacks has run.
        /// </summary>
        public void UnRegisterLAMCallBacks()
        {
            _logger.Log("UnRegisterCallBacks : FastFrameComServerUnRegisterCallBackFunction AssetManager", LogType.STANDARD);

            CallBackNativeMethods.FastFrameComServerUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.ASSET_MANAGER, UnRegisterCallBackAssetManagerFunction);
        }




        /// <summary>
        /// Guarded by its own flag, independent of the open flag. The first call returns the
        /// native status and every later call returns 0.
        /// </summary>
        public int CloseCallBackInterface()
        {
            if (CallBackInterfaceClosed == true)
                return 0;
            CallBackInterfaceClosed = true;

            _logger.Log("CloseCallBackInterface : FastFrameComServerCloseCallBackInterface before", LogType.STANDARD);
            // The flag is already set at this point, so a failing close is not retried by a later
            // call.
            int errorStatus = CallBackNativeMethods.FastFrameComServerCloseCallBackInterface();
            _logger.Log(String.Format("CloseCallBackInterface : FastFrameComServerCloseCallBackInterface after {0}", errorStatus), LogType.STANDARD);

            return errorStatus;
        }






        

        /// <summary>
        /// Opens the FastFrame logging interface, a different native entry point from the ComServer
        /// open. It follows the same one-shot rule, with the flag set before the native call.
        /// </summary>
        public int OpenLoggingCallBackInterface()
        {
            if (CallBackLoggingInterfaceOpended == true)
                return 0;
            CallBackLoggingInterfaceOpended = true;


            int errorStatus = CallBackNativeMethods.FastFrameOpenCallBackInterface();


            _logger.Log(String.Format("OpenLoggingCallBackInterface : FastFrameLemOpenCallBackInterface {0}", errorStatus), LogType.STANDARD);


            return errorStatus;
        }



        /// <summary>
        /// Has no flag, so repeated calls register the logging delegate under LOGGING again.
        /// </summary>
        public void RegisterLoggingCallBacks()
        {
            _logger.Log("RegisterCallBacks : FastFrameRegisterCallBackFunction Logging", LogType.STANDARD);

            CallBackNativeMethods.FastFrameRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.LOGGING, FastFrameLoggingRegisterCallBackFunction);
        }


        /// <summary>
        /// Passes the unregister field, a separate delegate instance wrapping the same logging
        /// handler.
        /// </summary>
        public void UnRegisterLoggingCallBacks()
        {
            _logger.Log("UnRegisterCallBacks : FastFrameUnRegisterCallBackFunction Logging", LogType.STANDARD);

            CallBackNativeMethods.FastFrameUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE.LOGGING, FastFrameLoggingUnRegisterCallBackFunction);
        }


        /// <summary>
        /// Same one-shot pattern as CloseCallBackInterface. The first call returns the native
        /// status and later calls return 0.
        /// </summary>
        public int CloseLoggingCallBackInterface()
        {
            if (CallBackLoggingInterfaceClosed == true)
                return 0;
            CallBackLoggingInterfaceClosed = true;

            _logger.Log("CloseLoggingCallBackInterface : FastFrameLemCloseCallBackInterface before", LogType.STANDARD);
            // Uses the FastFrame close entry point, so the ComServer interface stays as it is.
            int errorStatus = CallBackNativeMethods.FastFrameCloseCallBackInterface();
            _logger.Log(String.Format("CloseLoggingCallBackInterface : FastFrameLemCloseCallBackInterface after {0}", errorStatus), LogType.STANDARD);

            return errorStatus;
        }

    }



    /// <summary>
    /// Declares the native entry points of one shared library, called directly with no managed
    /// wrapping.
    /// </summary>
    public static class CallBackNativeMethods
    {
        /// <summary>
        /// The .so name means the library is loaded as a Unix shared object, and every import below
        /// resolves against it.
        /// </summary>
        private const string LEMInterfaceLibraryName = "libFastFrameComLib.so";



        /// <summary>
        /// The open and close imports take no arguments and return an int status, which the service
        /// logs and returns to its caller.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameComServerOpenCallBackInterface")]
        public static extern int FastFrameComServerOpenCallBackInterface();


        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameComServerCloseCallBackInterface")]
        public static extern int FastFrameComServerCloseCallBackInterface();


        /// <summary>
        /// FunctionPtr marshals the delegate as an unmanaged function pointer. The garbage
        /// collector keeps the delegate alive only while a managed reference such as a service
        /// field holds it.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameComServerRegisterCallBackFunction", CallingConvention = CallingConvention.StdCall)]
        public static extern int FastFrameComServerRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE type, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackService.RegisterCallBackFunction registerCallBackFunction);



        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameComServerUnRegisterCallBackFunction", CallingConvention = CallingConvention.StdCall)]
        public static extern int FastFrameComServerUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE type, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackService.UnRegisterCallBackFunction unRegisterCallBackFunction);



        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameOpenCallBackInterface", CharSet = CharSet.Ansi)]
        public static extern int FastFrameOpenCallBackInterface();

        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameCloseCallBackInterface", CharSet = CharSet.Ansi)]
        public static extern int FastFrameCloseCallBackInterface();


        /// <summary>
        /// The logging register and unregister imports take the FastFrameLem delegate types, so
        /// ComServer delegates cannot be passed here.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameRegisterCallBackFunction", CallingConvention = CallingConvention.StdCall)]
        public static extern int FastFrameRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE type, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackService.FastFrameLemRegisterCallBackFunction registerCallBackFunction);



        [DllImport(LEMInterfaceLibraryName, EntryPoint = "FastFrameUnRegisterCallBackFunction", CallingConvention = CallingConvention.StdCall)]
        public static extern int FastFrameUnRegisterCallBackFunction(T_FAST_FRAME_CALL_BACK_FUNCTION_TYPE type, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackService.FastFrameLemUnRegisterCallBackFunction registerCallBackFunction);



        /// <summary>
        /// Takes a pointer to registration data that the caller has placed in unmanaged memory, and
        /// returns an int status.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "LMH_WrapRegisterComponent", CharSet = CharSet.Ansi)]
        public static extern int LMH_WrapRegisterComponent(IntPtr lmhComponentRegistrationData);


        /// <summary>
        /// Takes the instance id as a raw pointer, the same kind of value passed to
        /// LMH_WrapCallServiceFunction.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "LMH_WrapUnregisterComponent", CharSet = CharSet.Ansi)]
        public static extern int LMH_WrapUnregisterComponent(IntPtr lmhInstanceId);



        /// <summary>
        /// These two overloads bind the same native entry point and differ only in the command enum
        /// type. The enum type of the argument picks the overload, and the native side receives
        /// only the enum's value.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "LMH_WrapCallServiceFunction", CharSet = CharSet.Ansi)]
        public static extern int LMH_WrapCallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId, LEM_COMMAND commandId, int dataSize, IntPtr pData);


        /// <summary>
        /// This overload takes LLM_COMMAND values and passes dataSize and pData unchanged.
        /// </summary>
        [DllImport(LEMInterfaceLibraryName, EntryPoint = "LMH_WrapCallServiceFunction", CharSet = CharSet.Ansi)]
        public static extern int LMH_WrapCallServiceFunction(IntPtr lmhInstanceId, LMH_SERVICE_ID lMHServiceId, LLM_COMMAND commandId, int dataSize, IntPtr pData);

    }
}
