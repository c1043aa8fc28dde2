/*
 * Wraps a native licensing service: it fills unmanaged buffers, passes them to native calls, and
 * reads the results back into managed structures. InitLicenseManager must run first, since it
 * allocates the credit-info buffer, the license-data buffer and the 4-byte key buffer that the
 * license-data structure points to. GetLicenseKey and GetTotalAppCreditInfo then query through
 * those buffers, and RemoveLicenseKey or FreeHGlobalMemory return the key and release the memory.
 * Separately, LLMChangedFunction deserializes a license XML document, derives minimum and maximum
 * web-client counts from its "Visualisation" budget, and raises LLMChanged.
 */
using FAST.UI.Logging.Contracts;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.LLM.Contracts;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using LLMComponents = FAST.UI.Service.Provider.Contracts.LLM;

namespace FAST.UI.Service.Provider
{
    using LLM = FAST.UI.LLM.Contracts.LLM;

    public class LLMServiceProvider : ILLMServiceProvider
    {
        /// <summary>
        /// Unmanaged buffers and their byte sizes, kept between calls. InitLicenseManager allocates
        /// them with AllocHGlobal; the query methods pass them to native calls, and the remove or
        /// free methods release them.
        /// </summary>
        private readonly ILogger _logger;
        public IntPtr _instanceId;
        private IntPtr _llmLicenseKeyPtr { get; set; }
        private IntPtr _llmTotalAppCreditInfoPtr { get; set; }
        private IntPtr _llmGetLicenseDataPtr { get; set; }

        private uint _llmLicenseKeySize { get; set; }
        private int _llmTotalAppCreditInfoSize { get; set; }
        private int _llmGetLicenseDataSize { get; set; }

        /// <summary>
        /// Managed copies read back from the unmanaged buffers after each native call.
        /// ReturnLicenseKey and RemoveLicenseKey read the key value from _llmLicenseKey.
        /// </summary>
        private LLMComponents.LLMGetLicenseData _llmGetLicenseData { get; set; }
        private LLMComponents.LLMLicenseKey _llmLicenseKey { get; set; }
        private LLMComponents.LLMTotalAppCreditInfo _llmTotalAppCreditInfo { get; set; }
        private LLM.LanrovelXmlDocumentBudgetApplicationCredit _llmVisualisationApplicationCredit { get; set; }

        /// <summary>
        /// Divisor for the minimum client count: the assigned visualisation credit is divided by 75
        /// to get one web client per 75 credits.
        /// </summary>
        public uint VisualizationApplicationCredits { get; } = 75;
        /// <summary>
        /// Added to MaxNumberOfAllowedWebClients each time a license document is deserialized
        /// successfully.
        /// </summary>
        public uint AllowedDefaultWebClients { get; } = 2;
        /// <summary>
        /// Starts at 0 and grows by AllowedDefaultWebClients per successful deserialization.
        /// GetMaxNumberOfAllowedWebClients may overwrite it.
        /// </summary>
        private uint MaxNumberOfAllowedWebClients = 0;
        /// <summary>
        /// Stays -1 until GetLLMLicenseManagerDirect or GetMinNumberOfAllowedWebClients computes a
        /// value from the credit.
        /// </summary>
        private int MinNumberOfAllowedWebClients = -1;
        public bool LLMServiceActive { get; set; } = false;
        public ILLM LLMLicenseManager { get; set; }

        public event EventHandler<LLMChangedEventArgs> LLMChanged;

        /// <summary>
        /// Pre-incremented by each InitLicenseManager call, so the first request carries client
        /// number 1, the second 2, and so on.
        /// </summary>
        private uint NumberCurrentOfClients = (uint)0;
      
        public LLMServiceProvider(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Execute LLMGetLicenseKey
        /// </summary>
        public LLMComponents.LLM_ERROR_CODES GetLicenseKey()
        {
            // Sends the LLMGetLicenseData command over the buffer built by InitLicenseManager, so
            // that method must have run first. The native side fills the buffer. The method reads
            // it back, then follows its LicenseKey pointer into the separate 4-byte key buffer to
            // read the key structure.
            _logger.Log("LLMServiceProvider LLMGetLicenseKey", LogType.BACKEND, "GetLicenseKey");
            LLMComponents.LLM_ERROR_CODES result = (LLMComponents.LLM_ERROR_CODES)LMHNativeMethods.LMH_CallServiceFunction(IntPtr.Zero, LMH_SERVICE_ID.SERVICE_ID_LLM, (LLMComponents.LLM_COMMAND.LLMGetLicenseData), _llmGetLicenseDataSize, _llmGetLicenseDataPtr);
            _llmGetLicenseData = (LLMComponents.LLMGetLicenseData)Marshal.PtrToStructure(_llmGetLicenseDataPtr, typeof(LLMComponents.LLMGetLicenseData));
            _llmLicenseKey = (LLMComponents.LLMLicenseKey)Marshal.PtrToStructure(_llmGetLicenseData.LicenseKey, typeof(LLMComponents.LLMLicenseKey));
            return result;
        }

        /// <summary>
        /// Returns the key cached by the last read of the key buffer. It stays 0 until
        /// GetLicenseKey or the private ReturnLicenseKey has read a key.
        /// </summary>
        public uint ReturnLicenseKey()
        {
            _logger.Log("LLMServiceProvider ReturnLicenseKey", LogType.BACKEND, "ReturnLicenseKey");
            return _llmLicenseKey.LicenseKey;
        }
        
        /// <summary>
        /// Execute LLMWriteComponentListToFile
        /// </summary>
        private LLMComponents.LLM_ERROR_CODES WriteComponentListToFile(IntPtr llmGetLicenseDataPtr, int licenseKeyDataSize)
        {
            // Sends the LLMGetComponentList command over the caller's buffer. It then reinterprets
            // that buffer as an LLMGetLicenseData structure and overwrites the cached license
            // data.
            _logger.Log("LLMServiceProvider LLMGetLicenseKey", LogType.BACKEND, "WriteComponentListToFile");
            LLMComponents.LLM_ERROR_CODES result = (LLMComponents.LLM_ERROR_CODES)(LMHNativeMethods.LMH_CallServiceFunction(IntPtr.Zero, LMH_SERVICE_ID.SERVICE_ID_LLM, LLMComponents.LLM_COMMAND.LLMGetComponentList, licenseKeyDataSize, llmGetLicenseDataPtr));
            _logger.Log($"LLMWriteComponentListToFile LLMServiceProvider Result: {result}", LogType.BACKEND, "WriteComponentListToFile");
            _llmGetLicenseData = (LLMComponents.LLMGetLicenseData)Marshal.PtrToStructure(llmGetLicenseDataPtr, typeof(LLMComponents.LLMGetLicenseData));
            _logger.Log($"LLMWriteComponentListToFile LicenseKey: {_llmGetLicenseData.LicenseKey}", LogType.BACKEND, "WriteComponentListToFile");
            return result;
        }


        private LLMComponents.LLM_ERROR_CODES TotalApplicationCreditInfo(IntPtr llmTotalAppCreditInfoPtr, int llmTotalAppCreditInfoSize)
        {
            // Sends LLMGetTotalAppCred over the credit-info buffer. It reads the four counters
            // back (worst case, active, max and total available) and logs each one.
            _logger.Log("LLMServiceProvider LLMGETAPPLICATIONCREDIT", LogType.BACKEND, "TotalApplicationCreditInfo");
            LLMComponents.LLM_ERROR_CODES result = (LLMComponents.LLM_ERROR_CODES)(LMHNativeMethods.LMH_CallServiceFunction(IntPtr.Zero, LMH_SERVICE_ID.SERVICE_ID_LLM, LLMComponents.LLM_COMMAND.LLMGetTotalAppCred, llmTotalAppCreditInfoSize, llmTotalAppCreditInfoPtr));
            _logger.Log($"LLMTotalApplicationCreditInfo LLMServiceProvider Result: {result}",  LogType.BACKEND, "TotalApplicationCreditInfo");
            _llmTotalAppCreditInfo = (LLMComponents.LLMTotalAppCreditInfo)Marshal.PtrToStructure(llmTotalAppCreditInfoPtr, typeof(LLMComponents.LLMTotalAppCreditInfo));
            _logger.Log($"LLMTotalApplicationCreditInfo WorstCaseNeeded: {_llmTotalAppCreditInfo.WorstCaseNeeded}", LogType.BACKEND, "TotalApplicationCreditInfo");
            _logger.Log($"LLMTotalApplicationCreditInfo ActiveNeeded: {_llmTotalAppCreditInfo.ActiveNeeded}", LogType.BACKEND, "TotalApplicationCreditInfo");
            _logger.Log($"LLMTotalApplicationCreditInfo MaxNeeded: {_llmTotalAppCreditInfo.MaxNeeded}", LogType.BACKEND, "TotalApplicationCreditInfo");
            _logger.Log($"LLMTotalApplicationCreditInfo TotalAvailable: {_llmTotalAppCreditInfo.TotalAvailable}", LogType.BACKEND, "TotalApplicationCreditInfo");  
            return result;
        }
        

        
        /// <summary>
        /// Execute LLMGetApplicationCredit
        /// </summary>
        private LLMComponents.LLM_ERROR_CODES GetTotalApplicationCredit(IntPtr llmGetLicenseDataPtr, int licenseKeyDataSize)
        {
            // Sends the same LLMGetTotalAppCred command, but over the caller's buffer. It reads
            // the result back as an LLMGetLicenseData structure rather than as credit info.
            _logger.Log("LLMServiceProvider LLMGETAPPLICATIONCREDIT", LogType.BACKEND, "GetTotalApplicationCredit");
            LLMComponents.LLM_ERROR_CODES result = (LLMComponents.LLM_ERROR_CODES)(LMHNativeMethods.LMH_CallServiceFunction(IntPtr.Zero, LMH_SERVICE_ID.SERVICE_ID_LLM, LLMComponents.LLM_COMMAND.LLMGetTotalAppCred, licenseKeyDataSize, llmGetLicenseDataPtr));
            _logger.Log($"LLMGetTotalApplicationCredit LLMServiceProvider Result: {result}", LogType.BACKEND, "GetTotalApplicationCredit");
            _llmGetLicenseData = (LLMComponents.LLMGetLicenseData)Marshal.PtrToStructure(llmGetLicenseDataPtr, typeof(LLMComponents.LLMGetLicenseData));          
            return result;
        }

        /// <summary>
        /// Execute LLMReturnLicenseKey
        /// </summary>
        private LLMComponents.LLM_ERROR_CODES ReturnLicenseKey(IntPtr llmLicenseKeyPtr, uint licenseKeySize)
        {
            // Hands the key in the given buffer back to the native service and re-reads the key
            // structure from that buffer. An exception is only logged, and the method then returns
            // the enum's zero value.
            _logger.Log("LLMServiceProvider LLMReturnLicenseKey", LogType.BACKEND, "ReturnLicenseKey");

            LLMComponents.LLM_ERROR_CODES result = 0;

            try
            {
                result = (LLMComponents.LLM_ERROR_CODES)(LMHNativeMethods.LMH_CallServiceFunction(IntPtr.Zero, LMH_SERVICE_ID.SERVICE_ID_LLM, LLMComponents.LLM_COMMAND.LLMReturnLicenseKey, licenseKeySize, llmLicenseKeyPtr));
                _logger.Log($"LLMReturnLicenseKey LLMServiceProvider Result: {result}", LogType.BACKEND, "ReturnLicenseKey");
                _llmLicenseKey = (LLMComponents.LLMLicenseKey)Marshal.PtrToStructure(llmLicenseKeyPtr, typeof(LLMComponents.LLMLicenseKey));
            }
            catch (Exception ex)
            {
                _logger.Log("LLMReturnLicenseKey LLMServiceProvider Result: " + ex.Message, LogType.BACKEND, "ReturnLicenseKey");
            }            


            return result;
        }

        /// <summary>
        /// Allocates a new 4-byte unmanaged buffer holding the given key and stores it as the key
        /// pointer. The previous pointer is replaced, not freed.
        /// </summary>
        public void SetLicenseKeyStructure(uint licenseKey)
        {
            uint licenseKeyData = licenseKey;
            _llmLicenseKeySize = (uint)sizeof(uint);
            _llmLicenseKeyPtr = ToPtr(licenseKeyData);
        }

        public LLMComponents.LLM_ERROR_CODES InitLicenseManager()
        {
            // Builds the two request structures and copies them into fresh unmanaged memory. It
            // always returns LLM_ERROR_CODE_NONE, even when marshaling fails, because those errors
            // are only logged.
            _logger.Log("LLMServiceProvider InitLicenseManager", LogType.BACKEND, "InitLicenseManager");
            //First create an LLMTotalAppCreditInfo object
            LLMComponents.LLMDataHeader llmDataHeaderTotalAppCreditInfo = new LLMComponents.LLMDataHeader()
            {
                Version = 2,
                Size = (uint)Unsafe.SizeOf<LLMComponents.LLMTotalAppCreditInfo>()
            };

            LLMComponents.LLMTotalAppCreditInfo totalAppCreditInfo = new LLMComponents.LLMTotalAppCreditInfo()
            {
                DataHeader = llmDataHeaderTotalAppCreditInfo,
                WorstCaseNeeded = 0,
                TotalAvailable = 0,
                MaxNeeded = 0,
                ActiveNeeded = 0
            };

            // The same struct size is used for the allocation and for the length passed to the
            // native call, so the two stay consistent.
            _llmTotalAppCreditInfoSize = Unsafe.SizeOf<LLMComponents.LLMTotalAppCreditInfo>();
            _llmTotalAppCreditInfoPtr = Marshal.AllocHGlobal(_llmTotalAppCreditInfoSize);

            try
            {
                // fDeleteOld is false because freshly allocated memory holds no earlier structure
                // whose references could be freed.
                Marshal.StructureToPtr(totalAppCreditInfo, _llmTotalAppCreditInfoPtr, false);
            }
            catch (Exception ex)
            {
                _logger.Log("LLMServiceProvider TotalAppCreditInfo - Error: " + ex.Message, LogType.BACKEND, "InitLicenseManager");
            }

            //First create an LLMLicenseKey object
            uint licenseKeyData = 0;
            // The key starts as 0 in its own 4-byte buffer. A key still reading 0 after
            // GetLicenseKey is logged as a failure.
            _llmLicenseKeySize = (uint)sizeof(uint);
            _llmLicenseKeyPtr = ToPtr(licenseKeyData);




            // Version 1 header for the license-data request. The request identifies the UI runtime
            // component and points at the key buffer, so the native service can write the key
            // there.
            LLMComponents.LLMDataHeader llmDataHeaderGetLicenseData = new LLMComponents.LLMDataHeader()
            {
                Version = (byte)1,
                Size = (uint)Unsafe.SizeOf<LLMComponents.LLMGetLicenseData>()
            };

            LLMComponents.LLMGetLicenseData llmGetLicenseData = new LLMComponents.LLMGetLicenseData();
            llmGetLicenseData.DataHeader = llmDataHeaderGetLicenseData;
            llmGetLicenseData.ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_RUNTIME;
            llmGetLicenseData.ComponentSubType = LMH_SUBTYPE_UI_RUNTIME.SPID_UI_RT;
            llmGetLicenseData.ClientNumber = ++NumberCurrentOfClients;
            llmGetLicenseData.LicenseKey = _llmLicenseKeyPtr;
         
            // The buffer is sized from the managed struct, and this size is what GetLicenseKey
            // passes to the native call.
            _llmGetLicenseDataSize = Unsafe.SizeOf<LLMComponents.LLMGetLicenseData>();
            _logger.Log($"LLMServiceProvider _llmGetLicenseDataSize: {_llmGetLicenseDataSize}", LogType.BACKEND, "InitLicenseManager");
            _llmGetLicenseDataPtr = Marshal.AllocHGlobal(_llmGetLicenseDataSize);
            _logger.Log($"LLMServiceProvider _llmGetLicenseDataPtr: {_llmGetLicenseDataPtr}", LogType.BACKEND, "InitLicenseManager");
            try
            {
                Marshal.StructureToPtr(llmGetLicenseData, _llmGetLicenseDataPtr, false);
            }
            catch (Exception ex)
            {
                _logger.Log($"LLMServiceProvider GetLicenseData - Error: {ex.Message}" , LogType.BACKEND, "InitLicenseManager");
            }

            return LLMComponents.LLM_ERROR_CODES.LLM_ERROR_CODE_NONE;
        }

        /// <summary>
        /// A key is handed back only if a non-zero key was read earlier, for example by
        /// GetLicenseKey. Otherwise the result stays the enum's zero value.
        /// </summary>
        public LLMComponents.LLM_ERROR_CODES RemoveLicenseKey()
        { 
            LLMComponents.LLM_ERROR_CODES result = 0;
            if (_llmLicenseKey.LicenseKey != 0)
            {
                try
                {
                    result = ReturnLicenseKey(_llmLicenseKeyPtr, _llmLicenseKeySize);
                }
                catch (Exception ex)
                {
                    _logger.Log($"LLMReturnLicenseKey LLMServiceProvider failed: {ex?.Message}", LogType.MANDATORY, "RemoveLicenseKey");
                    return result;
                }
            }

            _logger.Log($"RemoveLicenseKey LLMServiceProvider Result: {result}", LogType.BACKEND, "RemoveLicenseKey");

            // Frees the license-data and key buffers but not the credit-info buffer. Both pointer
            // fields keep their old values afterwards.
            try
            {
                Marshal.FreeHGlobal(_llmGetLicenseDataPtr);
                Marshal.FreeHGlobal(_llmLicenseKeyPtr);
                _logger.Log("RemoveLicenseKey free global memory done.", LogType.BACKEND, "RemoveLicenseKey");

            }
            catch (Exception ex)
            {
                _logger.Log($"RemoveLicenseKey LLMServiceProvider failed: {ex?.Message}", LogType.MANDATORY, "RemoveLicenseKey");
            }

            // _llmLicenseKey was re-read from the key buffer during ReturnLicenseKey, before the
            // free, so this logs the value seen at return time.
            if (_llmLicenseKey.LicenseKey != 0)
            {
                _logger.Log($"LLMServiceProvider RemoveLicenseKey LicenseKey: {_llmLicenseKey.LicenseKey}", LogType.BACKEND, "RemoveLicenseKey");
            }
            else
            {
                _logger.Log("LLMServiceProvider RemoveLicenseKey failed, LicenseKey = 0!", LogType.MANDATORY, "RemoveLicenseKey");
            }


            _logger.Log("LLMServiceProvider RemoveLicenseKey after", LogType.BACKEND, "RemoveLicenseKey");
            return result;
        }


        /// <summary>
        /// GetLicenseKey value for plausibility check 
        /// </summary>
        public LLMComponents.LLM_ERROR_CODES GetInfoLicenseManager()
        {
            // Get LicenseKey
            LLMComponents.LLM_ERROR_CODES result = GetLicenseKey();
            // Only the key value decides the log level. A zero key is logged as MANDATORY,
            // whatever result code the native call gave.
            _logger.Log($"GetInfoLicenseManager LLMServiceProvider Result: {result}", LogType.BACKEND, "GetInfoLicenseManager");

            if (_llmLicenseKey.LicenseKey != 0)
            {
                _logger.Log($"LLMServiceProvider InitLicenseManager LicenseKey: {_llmLicenseKey.LicenseKey}", LogType.BACKEND, "GetInfoLicenseManager");                
            }
            else
            {
                _logger.Log("LLMServiceProvider InitLicenseManager failed, LicenseKey = 0!", LogType.MANDATORY, "GetInfoLicenseManager");
            }


            _logger.Log("LLMServiceProvider InitLicenseManager after", LogType.BACKEND, "GetInfoLicenseManager");
            return result;
        }

        /// <summary>
        /// Releases all three buffers allocated by InitLicenseManager.
        /// </summary>
        public void FreeHGlobalMemory()
        {
            Marshal.FreeHGlobal(_llmGetLicenseDataPtr);
            Marshal.FreeHGlobal(_llmLicenseKeyPtr);
            Marshal.FreeHGlobal(_llmTotalAppCreditInfoPtr);
            _logger.Log("FreeHGlobalMemory free global memory done.", LogType.BACKEND, "FreeHGlobalMemory");
        }

        /// <summary>
        /// Queries the credit counters, then frees the credit-info buffer at once. A later query
        /// needs InitLicenseManager to allocate a new buffer.
        /// </summary>
        public LLMComponents.LLM_ERROR_CODES GetTotalAppCreditInfo()
        {
            LLMComponents.LLM_ERROR_CODES result = TotalApplicationCreditInfo(_llmTotalAppCreditInfoPtr, _llmTotalAppCreditInfoSize);
            Marshal.FreeHGlobal(_llmTotalAppCreditInfoPtr);
            _logger.Log("GetTotalAppCreditInfo free global memory done.", LogType.BACKEND, "GetTotalAppCreditInfo");
            return result;
        }

        /// <summary>
        /// Function CloseLicenseManager for the license backend
        /// </summary>
        /// <returns>bool value</returns>
        public bool CloseLicenseManager()
        {
            // Always returns true. Any native error code or exception is only written to the log.
            _logger.Log("LLMServiceProvider CloseLogging before", LogType.BACKEND, "CloseLicenseManager");
            try
            {
                LMH_ERROR_CODES result = (LMH_ERROR_CODES)(LLMNativeMethods.LLM_CloseInterface());
                _logger.Log($"LLM_CloseInterface Result: {result}", LogType.BACKEND, "CloseLicenseManager");
            }

            catch (Exception ex)
            {
                _logger.Log($"LLM_CloseInterface Error: {ex.Message} {ex.InnerException}", LogType.MANDATORY, "CloseLicenseManager");
            }
            _logger.Log("LLMServiceProvider CloseLogging after", LogType.BACKEND, "CloseLicenseManager");           
            return true;
        }

        /// <summary>
        /// Each of these methods is a thin wrapper that calls the matching native entry point, logs
        /// its integer result and returns it unchanged.
        /// </summary>
        public int OpenInterface()
        {
            int result = LLMNativeMethods.LLM_OpenInterface();
            _logger.Log($"LLM_OpenInterface LLMServiceProvider Result: {result}", LogType.BACKEND, "OpenInterface");
            return result;
        }

        public int CloseInterface()
        {
            int result = LLMNativeMethods.LLM_CloseInterface();
            _logger.Log($"LLM_CloseInterface LLMServiceProvider Result: {result}", LogType.BACKEND, "CloseInterface");
            return result;
        }

        public int RegisterComponent(IntPtr instanceId, IntPtr registrationDataToLLM, byte bActive)
        {
            int result = LLMNativeMethods.LLM_RegisterComponent(instanceId, registrationDataToLLM, bActive);
            _logger.Log($"LLM_RegisterComponent LLMServiceProvider Result: {result}", LogType.BACKEND, "RegisterComponent");
            return result;
        }

        public int UnregisterComponent(IntPtr instanceId)
        {
            int result = LLMNativeMethods.LLM_UnregisterComponent(instanceId);
            _logger.Log($"LLM_UnregisterComponent LLMServiceProvider Result: {result}", LogType.BACKEND, "UnregisterComponent");
            return result;
        }

        public int CheckConfiguredAC()
        {
            int result = LLMNativeMethods.LLM_CheckConfiguredAC();
            _logger.Log($"LLM_CheckConfiguredAC LLMServiceProvider Result: {result}", LogType.BACKEND, "CheckConfiguredAC");
            return result;
        }

        public int CheckMaxAC()
        {
            int result = LLMNativeMethods.LLM_CheckMaxAC();
            _logger.Log($"LLM_CheckMaxAC LLMServiceProvider Result: {result}", LogType.BACKEND, "CheckMaxAC");
            return result;
        }

        public int CheckInterfaceOpened()
        {
            int result = LLMNativeMethods.LLM_CheckInterfaceOpened();
            _logger.Log($"LLM_CheckInterfaceOpened LLMServiceProvider Result: {result}", LogType.BACKEND, "CheckInterfaceOpened");
            return result;
        }

        /// <summary>
        /// Convert IntPtr to Int32 Hex
        /// </summary>
        /// <returns>Int32 value</returns>
        public static uint ToInt32(IntPtr mem1)
        {
            // Reads 4 bytes one at a time and joins them with BitConverter in the machine's byte
            // order, which reverses ToPtr. A zero pointer gives 0 without reading memory.
            if (mem1 != IntPtr.Zero)
            {
                byte[] b = new byte[4] { 0x00, 0x00, 0x00, 0x00 };
                for (int i = 0; i < b.Length; i++)
                    b[i] = Marshal.ReadByte(mem1, i);
                uint num = BitConverter.ToUInt32(b, 0);
                return num;
            }
            else return 0;
        }

        /// <summary>
        /// Convert uint to IntPtr
        /// </summary>
        /// <returns>IntPtr value</returns>
        public static IntPtr ToPtr(uint val)
        {
            // The caller owns the 4-byte block and must release it with Marshal.FreeHGlobal. Bytes
            // are written in the machine's byte order.
            IntPtr p = Marshal.AllocHGlobal(4);
            byte[] b1 = BitConverter.GetBytes(val);
            Marshal.Copy(b1, 0, p, b1.Length);

            return p;
        }

        private ILLM GetLLMLicenseManagerDirect(string xml)
        {
            // Turns the license XML into an ILLM and updates the client limits as a side effect.
            // Any failure, including a document without a "Visualisation" budget, is caught,
            // logged, and returns null.
            _logger.Log($" GetLLMLicenseManagerDirect ", LogType.BACKEND, "GetLLMLicenseManagerDirect");
            using (StringReader sreader = new StringReader(xml))
            {
                var serializer = new XmlSerializer(typeof(LLM.LanrovelXmlDocument));

                try
                {
                    var dataset = (ILLM)serializer.Deserialize(sreader);
                    sreader.Close();
                    _logger.Log($" Deserialize to object LLM.LanrovelXmlDocument", LogType.BACKEND, "GetLLMLicenseManagerDirect");
                    // Keeps the credit of the budget named "Visualisation" before the rename
                    // below, because after the rename that name can no longer be found.
                    _llmVisualisationApplicationCredit = dataset.LLM_Budgets.Where(x => x.BudgetName == "Visualisation").FirstOrDefault()?.ApplicationCredit;

                    // Rename  in FAST UI for generic view - default value Visualisation
                    dataset.LLM_Budgets.Where(x => x.BudgetName == "Visualisation").FirstOrDefault().BudgetName = "FAST UI";              

                    _logger.Log($" VisualizationApplicationCredits: {VisualizationApplicationCredits}", LogType.BACKEND, "GetLLMLicenseManagerDirect");
                    _logger.Log($" AllowedDefaultWebClients: {AllowedDefaultWebClients}", LogType.BACKEND, "GetLLMLicenseManagerDirect");
                    _logger.Log($" LLMVisualisationApplicationCredit.assigned: {_llmVisualisationApplicationCredit.Assigned}", LogType.BACKEND, "GetLLMLicenseManagerDirect");

                    // Integer division by 75. For example, Assigned 225 gives 3 clients and
                    // Assigned 50 gives 0. A missing credit gives null, which becomes 0.
                    this.MinNumberOfAllowedWebClients = (int)(_llmVisualisationApplicationCredit?.Assigned / VisualizationApplicationCredits).GetValueOrDefault();
                    // Accumulates: two successful calls raise the maximum from 0 to 2, then to 4.
                    MaxNumberOfAllowedWebClients += AllowedDefaultWebClients;

                    _logger.Log($" GetLLMLicenseManagerDirect - Max Number of allowed WebClients (without consideration of the customer restriction): {this.MaxNumberOfAllowedWebClients}", LogType.BACKEND, "GetLLMLicenseManagerDirect");
                    return dataset;
                }
                catch (Exception ex)
                {
                    _logger.Log("  Not possible to deserialize! " + ex.Message, LogType.EXCEPTION, "GetLLMLicenseManagerDirect");
                    sreader.Close();
                    return null;
                }
            }
        }

        /// <summary>
        /// A boxed int in licValue replaces the stored maximum; any other type leaves it as it is.
        /// A positive CustomWebClients below the maximum wins. For example, with a maximum of 5, a
        /// custom value of 3 returns 3, while 8 or 0 returns 5.
        /// </summary>
        public uint GetMaxNumberOfAllowedWebClients(uint CustomWebClients, object licValue)
        {
            //For LLMTest.exe -> value type is int (without Boxing it is 0)
            //For VisuLoader.exe -> value type is CLRValue
            if (licValue.GetType() == typeof(int))
            {
                this.MaxNumberOfAllowedWebClients = Convert.ToUInt32(licValue);
            }

            if (CustomWebClients > 0 )
            {
                if (CustomWebClients < MaxNumberOfAllowedWebClients)
                {
                    _logger.Log($" GetLLMLicenseManagerDirect - Max Number of allowed WebClients (with consideration of the customer restriction) CustomWebClients: {CustomWebClients}", LogType.BACKEND, "GetMaxNumberOfAllowedWebClients");
                    return CustomWebClients;
                }
            }
            _logger.Log($" GetLLMLicenseManagerDirect - Max Number of allowed WebClients (with consideration of the customer restriction) MaxNumberOfAllowedWebClients: {MaxNumberOfAllowedWebClients}", LogType.BACKEND, "GetMaxNumberOfAllowedWebClients");
            return MaxNumberOfAllowedWebClients;
        }


        public int GetMinNumberOfAllowedWebClients()
        {
            // Recomputes the credit divided by 75 but stores it only when it is non-null and
            // non-zero. For example, Assigned 50 gives 0, so the previous value (initially -1) is
            // returned.
            var divVal = _llmVisualisationApplicationCredit?.Assigned / VisualizationApplicationCredits;
            if (divVal != null)
            {
                if (divVal != 0)
                {
                    this.MinNumberOfAllowedWebClients = (int)divVal;
                }
            }
            return this.MinNumberOfAllowedWebClients;
        }

        public bool LLMChangedFunction(string xml)
        {
            _logger.Log(" LLMServiceInterface: LLMChangedFunction ", LogType.BACKEND, "LLMChangedFunction");
            // Null or empty XML returns false and raises no event.
            if (string.IsNullOrEmpty(xml)) return false;

            // The parsed document may be null if deserialization failed. It is still stored in
            // LLMLicenseManager and passed to subscribers.
            LLMChangedEventArgs e = new LLMChangedEventArgs()
            {
                LLMLicenseManager = GetLLMLicenseManagerDirect(xml)
            };

            LLMLicenseManager = e.LLMLicenseManager;

            _logger.Log("LLMServiceInterface: LLMChangedFunction OnLLMChanged ", LogType.BACKEND, "LLMChangedFunction");
            OnLLMChanged(e);
            return true;
        }

        /// <summary>
        /// Raises LLMChanged synchronously on the calling thread. If nothing is subscribed, it only
        /// logs at MANDATORY level.
        /// </summary>
        public virtual void OnLLMChanged(LLMChangedEventArgs e)
        {
            _logger.Log("OnContentChanged ", LogType.BACKEND, "OnLLMChanged");
            if (LLMChanged != null)
            {
                LLMChanged?.Invoke(this, e);
                _logger.Log("LLMServiceInterface: LLMChanged was successfully! ", LogType.BACKEND, "OnLLMChanged");
            }
            else
            {
                _logger.Log(LogType.MANDATORY, "LLMServiceInterface: LLMChanged is null! ", "OnLLMChanged");
            }
            
        }



    }
}
