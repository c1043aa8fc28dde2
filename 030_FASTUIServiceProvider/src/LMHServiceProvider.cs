/*
 * Turns an XML component description into an in-memory ILMH view and registers with a native frame
 * through CallBackNativeMethods. LMHChangedFunction deserializes the XML, then CheckComponent
 * records which components have Active == 0, and the two view walkers remove those components from
 * the application and communication trees. Only after that does it store the view and raise
 * LMHChanged. The walkers depend on _deactivatedComponents, which CheckComponent fills and which
 * carries over from one XML to the next, so that call has to come first. The Init methods copy
 * nested registration structures into unmanaged memory, register, read back the instance id into
 * _instanceId and send one notify command; CreateLogEntry then sends notify and optional clear
 * commands for such an id.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Xml.Serialization;
using FAST.UI.Logging.Contracts;
using FAST.UI.LMH.Contracts;
using static FAST.UI.LMH.Contracts.LMH;
using FAST.UI.Service.Provider.Contracts;
using FAST.UI.Service.Provider.Contracts.LEM;
using FAST.UI.Service.Provider.Contracts.LMH;
using FAST.UI.Runtime;
using FAST.UI.Communication.CallBacks;
using System.Linq;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.IO.MemoryMappedFiles;

namespace FAST.UI.Service.Provider
{
    /// <summary>
    /// The native registration and log methods never read LMHFunctionView or the deactivation set;
    /// only LMHChangedFunction, the view walkers and ReadComponentInformation share that state.
    /// </summary>
    public class LMHServiceProvider : ILMHServiceProvider
    {
        private readonly ILogger _logger;
        public FAST.UI.LMH.Contracts.ILMH LMHFunctionView { get; set; }
        public event EventHandler<LMHChangedEventArgs> LMHChanged;
        public bool LMHServiceActive { get; set; } = false;
        private LMHApplicationView applicationView;
        /// <summary>
        /// Set by InitLLM and InitLEMLogging from the block the native register call writes back;
        /// the later of the two calls overwrites the earlier id.
        /// </summary>
        private IntPtr _instanceId = IntPtr.Zero;
        /// <summary>
        /// Keyed by instance path but searched by value (InstanceID) when pruning views. It lives
        /// as long as the provider, so a path that a later XML omits entirely keeps its entry and
        /// its InstanceID goes on being pruned.
        /// </summary>
        private Hashtable _deactivatedComponents = new Hashtable();

        public LMHServiceProvider(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns true only when the XML deserialized and the event was raised. The pruning works
        /// in place on the object stored in both LMHFunctionView and args.LMHFunctionView, so
        /// subscribers and later ReadComponentInformation calls see the same pruned tree.
        /// </summary>
        public bool LMHChangedFunction(string xml)
        {
            _logger.Log(" LMHServiceInterface: LMHChangedFunction ", LogType.Info);

            if (string.IsNullOrEmpty(xml))
                return false;

            LMHChangedEventArgs args = new LMHChangedEventArgs();
            // A malformed document makes this null, and the method then returns false, as it does
            // for a null or empty string.
            args.LMHFunctionView = GetLMHFunctionViewDirect(xml);
            if (args.LMHFunctionView == null)
                return false;

            LMHFunctionView = args.LMHFunctionView;

            // This must run before the two view checks, because they test each InstanceID against
            // the values this call records; in the reverse order, components deactivated by this
            // XML would survive.
            CheckComponent(LMHFunctionView);
            CheckApplicationView(LMHFunctionView.ApplicationView.Component);
            CheckCommunicationView(LMHFunctionView.CommunicationView.Component);

            args.LMHFunctionView.ApplicationView = LMHFunctionView.ApplicationView;

            _logger.Log("LMHServiceInterface: LMHChangedFunction OnLMHChanged ", LogType.Info);

            // Raised last, so handlers never observe a view that still contains deactivated
            // components; the method returns true even when no handler is attached.
            OnLMHChanged(args);
            return true;
        }

        /// <summary>
        /// Deep copy by a DataContractSerializer write and read round trip. The serializability
        /// check comes before the null check, so a null source of a type not marked serializable
        /// still throws ArgumentException, while a null source of a serializable type returns
        /// default.
        /// </summary>
        private static T Clone<T>(T source)
        {
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (source == null)
            {
                return default(T);
            }

            DataContractSerializer serializer = new DataContractSerializer(typeof(T));
            Stream stream = new MemoryStream();
            using (stream)
            {
                serializer.WriteObject(stream, source);
                // WriteObject leaves the position at the end of the data; rewinding lets
                // ReadObject read back what was just written instead of hitting end of stream.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Copying the delegate to a local means a handler removed on another thread between the
        /// null test and the call cannot turn the invocation into a null dereference. With no
        /// subscriber only a warning is logged.
        /// </summary>
        public virtual void OnLMHChanged(LMHChangedEventArgs e)
        {
            _logger.Log("OnContentChanged ", LogType.Info);

            EventHandler<LMHChangedEventArgs> eh = LMHChanged;

            if (eh != null)
            {
                eh?.Invoke(this, e);
                _logger.Log("LEMServiceInterface: LMHChanged was successfully! ", LogType.Info);
            }
            else
                _logger.Log(LogType.Warning, "LMHServiceInterface: LMHChanged is null! ");
        }

        /// <summary>
        /// Returns null for a missing file and for any exception inside the try, including a failed
        /// cast of the deserialized LanrovelXmlDocument to ILMH.
        /// </summary>
        private ILMH GetLMHFunctionView(string path)
        {
            if (!File.Exists(path)) return null;

            // The file is opened for reading only. A file deleted after the Exists check throws
            // here, outside the try block.
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                try
                {
                    ILMH result = (ILMH)serializer.Deserialize(fileStream);
                    _logger.Log(" Deserialize to object LMH.LanrovelXmlDocument", LogType.Info);
                    return result;
                }
                catch (Exception exc)
                {
                    _logger.Log(" Not possible to deserialize! " + exc.Message, LogType.Error);
                    return null;
                }
            }
        }

        /// <summary>
        /// Depth-first walk that removes every child, at any depth, whose InstanceID is a value in
        /// _deactivatedComponents. The node passed in is never tested itself, and a removed child's
        /// subtree goes with it unvisited. Example: children [A, B, C] with B deactivated; at i = 1
        /// B is removed and i drops to 0, the loop raises it to 1 again, and C, now at index 1, is
        /// checked next.
        /// </summary>
        public void CheckApplicationView(LMHApplicationViewComponent component)
        {
            // A null component makes the whole expression null, the comparison false and the
            // method a no-op.
            if (component?.Component.Count > 0)
            {
                for (int i = 0; i < component?.Component.Count; i++)
                {
                    LMHApplicationViewComponent tmpComponent = component?.Component[i];

                    if (CheckDeactiveStateOfApplicationComponent(tmpComponent))
                    {
                        if (component.Component.Remove(tmpComponent))
                        {
                            i--;
                        }
                    }
                    else
                    {
                        // Recursion happens only for kept children, so the tree is pruned
                        // top-down.
                        if (tmpComponent?.Component.Count > 0)
                        {
                            CheckApplicationView(tmpComponent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pruning as CheckApplicationView for the communication tree; here the outer test
        /// also treats a null child list of the node passed in as empty.
        /// </summary>
        public void CheckCommunicationView(LMHCommunicationViewComponent component)
        {
            if (component?.Component?.Count > 0)
            {
                for (int i = 0; i < component?.Component.Count; i++)
                {
                    LMHCommunicationViewComponent tmpComponent = component?.Component[i];

                    if (CheckDeactiveStateOfCommunicationComponent(tmpComponent))
                    {
                        if (component.Component.Remove(tmpComponent))
                        {
                            i--;
                        }
                    }
                    else
                    {
                        if (tmpComponent?.Component.Count > 0)
                        {
                            CheckCommunicationView(tmpComponent);
                        }
                    }
                }
            }
        }

        public LMHApplicationView TestApplicationView(LMHApplicationView applicationView)
        {
            foreach (object deactivatedComponent in _deactivatedComponents.Values)
            {
                LMHApplicationViewComponent selectedApplicationComponent = applicationView.Component.Component.FirstOrDefault(x => x.InstanceID == deactivatedComponent.ToString());
                if (selectedApplicationComponent != null)
                {
                    selectedApplicationComponent = null;
                }
            }

            return applicationView;
        }

        /// <summary>
        /// Components with a null or empty InstancePath never touch the set. Only Active == 0
        /// counts as deactivated; any other value, 1 or 2 alike, removes the path. Example: path
        /// "p" with Active 0 and ID "0x5" adds p → "0x5", so "0x5" is pruned from both views until
        /// an XML lists p with a nonzero Active.
        /// </summary>
        public void CheckComponent(ILMH lmh)
        {
            foreach (LMHComponent component in lmh.Components)
            {
                if (string.IsNullOrEmpty(component.InstancePath))
                {
                    continue;
                }
                else
                {
                    if (component.Active == 0)
                    {
                        if (!_deactivatedComponents.ContainsKey(component.InstancePath))
                        {
                            // The key is the instance path, so a second component with the same
                            // path but a different InstanceID is not recorded. An entry is
                            // removed when its component is active again in a later XML.
                            _deactivatedComponents.Add(component.InstancePath, component.InstanceID);
                        }
                    }
                    else
                    {
                        _deactivatedComponents.Remove(component.InstancePath);
                    }
                }
            }
        }

        /// <summary>
        /// ContainsValue scans every recorded value with ordinary string equality, so "0x1A" and
        /// "0x1a" do not match here, unlike ReadComponentInformation, which parses both sides as
        /// hex.
        /// </summary>
        private bool CheckDeactiveStateOfApplicationComponent(ILMHApplicationViewComponent component)
        {
            if (_deactivatedComponents.ContainsValue(component.InstanceID))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Same value lookup as for application components, with the same exact-string rule.
        /// </summary>
        private bool CheckDeactiveStateOfCommunicationComponent(ILMHCommunicationViewComponent component)
        {
            if (_deactivatedComponents.ContainsValue(component.InstanceID))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Used by LMHChangedFunction; any exception during deserialization or the ILMH cast is
        /// logged and turned into null. Unlike the DevTree loaders it calls _logger without a null
        /// check.
        /// </summary>
        private ILMH GetLMHFunctionViewDirect(string xml)
        {
            _logger.Log(" GetLMHFunctionViewDirect ", LogType.Info);

            using (StringReader reader = new StringReader(xml))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                    ILMH result = (ILMH)serializer.Deserialize(reader);
                    _logger.Log(" Deserialize to object LMH.LanrovelXmlDocument", LogType.Info);
                    reader.Close();
                    return result;
                }
                catch (Exception exc)
                {
                    _logger.Log("  Not possible to deserialize! " + exc.Message, LogType.Error);
                    reader.Close();
                    return null;
                }
            }
        }

        /// <summary>
        /// Same as GetLMHFunctionView except that success is logged without a LogType argument.
        /// </summary>
        private ILMH GetLMHFunctionViewOffline(string path)
        {
            if (!File.Exists(path)) return null;

            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                try
                {
                    ILMH result = (ILMH)serializer.Deserialize(fileStream);
                    _logger.Log(" Deserialize to object LMH.LanrovelXmlDocument ");
                    return result;
                }
                catch (Exception exc)
                {
                    _logger.Log("  Not possible to deserialize! " + exc.Message, LogType.Error);
                    return null;
                }
            }
        }

        /// <summary>
        /// Public loader that only deserializes: it changes neither LMHFunctionView nor the
        /// deactivation set, and its null-conditional logger calls let it run with a null logger.
        /// Success is logged at Debug level.
        /// </summary>
        public ILMH GetLMHDevTree(string path)
        {
            if (File.Exists(path))
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fileStream != null)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                        try
                        {
                            ILMH result = (ILMH)serializer.Deserialize(fileStream);
                            _logger?.Log(" Deserialize to object LMH.LanrovelXmlDocument", LogType.Debug);
                            return result;
                        }
                        catch (Exception exc)
                        {
                            _logger?.Log("  Not possible to deserialize! " + exc.Message, LogType.Error);
                            return null;
                        }
                    }

                    _logger?.Log("  Not possible to load lmh file! ", LogType.Error);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A null xml makes the StringReader constructor throw ArgumentNullException before the
        /// try, so only malformed, not missing, input yields null.
        /// </summary>
        public ILMH GetLMHDevTreeDirect(string xml)
        {
            _logger?.Log(" GetLMHDevTreeDirect ", LogType.Debug);

            using (StringReader reader = new StringReader(xml))
            {
                if (reader != null)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                    try
                    {
                        ILMH result = (ILMH)serializer.Deserialize(reader);
                        _logger?.Log(" Deserialize to object LMH.LanrovelXmlDocument", LogType.Debug);
                        reader.Close();
                        return result;
                    }
                    catch (Exception exc)
                    {
                        _logger?.Log("  Not possible to deserialize! " + exc.Message, LogType.Error);
                        reader.Close();
                        return null;
                    }
                }

                _logger?.Log("  Not possible to load lmh file! ", LogType.Error);
                return null;
            }
        }

        /// <summary>
        /// Same as GetLMHDevTree except that success is logged without a LogType argument.
        /// </summary>
        public ILMH GetLMHDevTreeOffline(string path)
        {
            if (File.Exists(path))
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fileStream != null)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LanrovelXmlDocument));
                        try
                        {
                            ILMH result = (ILMH)serializer.Deserialize(fileStream);
                            _logger?.Log(" Deserialize to object LMH.LanrovelXmlDocument ");
                            return result;
                        }
                        catch (Exception exc)
                        {
                            _logger?.Log("  Not possible to deserialize! " + exc.Message, LogType.Error);
                            return null;
                        }
                    }

                    _logger?.Log(" Not possible to load lmh file! ");
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up a component in the last stored view and returns null when no view has been
        /// stored yet.
        /// </summary>
        public ILMHComponent ReadComponentInformation(string instanceId)
        {
            LMHComponent selectedComponent = null;

            // Null or empty id returns the first component; the literal "0x0" returns null without
            // searching.
            if (!string.IsNullOrEmpty(instanceId))
            {
                if (instanceId != "0x0")
                {
                    // Both ids are parsed as base-16 numbers, so "0x1A", "1a" and "0x001A" all
                    // match the same component, and "0x00" is searched rather than rejected like
                    // "0x0". A component or requested id that is not hex throws FormatException,
                    // and values above 0xFFFFFFFF throw OverflowException.
                    selectedComponent = LMHFunctionView?.Components?.FirstOrDefault(x => Convert.ToUInt32(x.InstanceID, 16) == Convert.ToUInt32(instanceId, 16));
                }
            }
            else
            {
                selectedComponent = LMHFunctionView?.Components?.FirstOrDefault();
            }

            return selectedComponent;
        }

        /// <summary>
        /// Creates a named memory-mapped file "temp.csv" of 1024 × 1024 = 1,048,576 bytes and
        /// writes content plus a line break. CreateNew throws IOException if a mapping with that
        /// name already exists, so at most one can be live at a time; the caller owns the returned
        /// file and must dispose it.
        /// </summary>
        private static MemoryMappedFile CreateFile(string content)
        {
            MemoryMappedFile result = MemoryMappedFile.CreateNew("temp.csv", 1024 * 1024);

            using (MemoryMappedViewStream stream = result.CreateViewStream())
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.WriteLine(content);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads only the first line, so content written by CreateFile comes back whole only if it
        /// contains no line breaks.
        /// </summary>
        private static string ReadFile(MemoryMappedFile file)
        {
            using (MemoryMappedViewStream stream = file.CreateViewStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    var result = reader.ReadLine();
                    return result;
                }
            }
        }

        /// <summary>
        /// Builds a chain of unmanaged blocks: component registration data points to service
        /// registration data, which points to the registration info and a pointer-sized result
        /// buffer, while name and path are ANSI strings. After registration it reads the id back,
        /// sends one notify command through the LLM service and returns that id, or IntPtr.Zero.
        /// Calls to Thread.Sleep make it block for at least 600 ms.
        /// </summary>
        public IntPtr InitLLM()
        {

            _logger.Log("LMHServiceProvider InitLLM before");
            IntPtr instanceId = IntPtr.Zero;
            IntPtr resultDataPointer = IntPtr.Zero;
            string name = "FASTUIRuntime"+"\0";
            // The path becomes a string of just a NUL character, which the native side sees as an
            // empty C string.
            string instancePath = string.Empty + "\0";
            IntPtr namePointer = Marshal.StringToHGlobalAnsi(name);
            IntPtr instancePathPointer = Marshal.StringToHGlobalAnsi(instancePath);
           

            LEMRegistrationInfo lemRegistrationInfo = new LEMRegistrationInfo
            {
                Version = 1,
                ComponentName = namePointer,
                Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                TextRefId = (ushort)LEM_RESOURCES.LEM_CMP_RES_TORDATRA_DEV_LAM,
                AdditionalCmpInfos = 0
            };

            // Each header holds the byte size of the structure it heads, taken with Unsafe.SizeOf,
            // the same value used to allocate that structure's unmanaged block below.
            LMHDataHeader serviceDataHeader = new LMHDataHeader
            {
                Version = 1,
                Size = Unsafe.SizeOf<LMHServiceRegistrationData>()
            };

            LMHDataHeader componentDataHeader = new LMHDataHeader
            {
                Version = 1,
                Size = Unsafe.SizeOf<LMHComponentRegistrationData>()
            };

            LEMNotifyErrorData notifyErrorData = new LEMNotifyErrorData
            {
                Version = 1,
                ErrorID = LEM_EVENT_ID.LEM_EVENT_TEST_PLUGIN,
                Severity = LEM_SEVERITY.LEM_SEVERITY_WARNING,
                Priority = LEM_EVENT_PRIORITY.LEM_EVENT_PRIORITY_DEFAULT,
                Group = LEM_EVENT_TARGET_GROUP.LEM_EVENT_TARGET_GROUP_NOTIFY_012,
                EventControl = LEM_EVENT_CONTROL.LEM_EVENT_CONTROL_DEFAULT,
                ParameterCount = 0,
                Parameters = IntPtr.Zero
            };
            int notifyErrorDataSize = Unsafe.SizeOf<LEMNotifyErrorData>();
            IntPtr notifyErrorDataPointer = Marshal.AllocHGlobal(notifyErrorDataSize);

            try
            {
                // fDeleteOld is false because the block comes straight from AllocHGlobal and holds
                // no earlier structure whose contents would need freeing.
                Marshal.StructureToPtr(notifyErrorData, notifyErrorDataPointer, false);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                throw;
            }

            LEMClearErrorData clearErrorData = new LEMClearErrorData
            {
                Version = 1,
                EventId = LEM_EVENT_ID.LEM_EVENT_TEST_CLEAR
            };

            int clearErrorDataSize = Unsafe.SizeOf<LEMClearErrorData>();
            IntPtr clearErrorDataPointer = Marshal.AllocHGlobal(clearErrorDataSize);

            Marshal.StructureToPtr(clearErrorData, clearErrorDataPointer, false);

            int registrationInfoSize = Unsafe.SizeOf<LEMRegistrationInfo>();
            IntPtr registrationInfoPointer = Marshal.AllocHGlobal(registrationInfoSize);

            // Pointer-sized buffer handed to the service as ResultData, with its size passed in
            // SizeOfResultData.
            resultDataPointer = Marshal.AllocHGlobal(Unsafe.SizeOf<IntPtr>());

            Marshal.StructureToPtr(lemRegistrationInfo, registrationInfoPointer, false);

            LMHServiceRegistrationData lmhServiceRegistrationData;
            // ServiceAvailable, ServiceVersion and RegistrationStatus are only initial values in
            // the block handed to native code; nothing here reads them back.
            lmhServiceRegistrationData = new LMHServiceRegistrationData
            {
                DataHeader = serviceDataHeader,
                ServiceId = LMH_SERVICE_ID.LMH_SERVICE_LLM,
                SizeOfRegistrationData = registrationInfoSize,
                RegistrationData = registrationInfoPointer,
                ServiceAvailable = 0,
                ServiceVersion = 0,
                RegistrationStatus = LMH_ERROR_CODES.LMH_NOT_SUPPORTED,
                SizeOfResultData = Unsafe.SizeOf<IntPtr>(),
                ResultData = resultDataPointer
            };

            int serviceRegistrationInfoSize = Unsafe.SizeOf<LMHServiceRegistrationData>();
            IntPtr serviceRegistrationInfoPointer = Marshal.AllocHGlobal(serviceRegistrationInfoSize);

            try
            {
                Marshal.StructureToPtr(lmhServiceRegistrationData, serviceRegistrationInfoPointer, false);
            }

            catch (Exception exc)
            {
            }

            // InstanceId starts as IntPtr.Zero; the id this method returns is read from this block
            // after the register call, not from here.
            LMHComponentRegistrationData lmhComponentRegistrationData = new LMHComponentRegistrationData
            {
                DataHeader = componentDataHeader,
                ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_APPLICATION,
                Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                Active = 1,
                ComponentName = namePointer,
                InstancePath = instancePathPointer,
                ServiceRegistrationDataSize = Unsafe.SizeOf<LMHServiceRegistrationData>(),
                ServiceRegistrationData = serviceRegistrationInfoPointer,
                InstanceId = instanceId
            };

            int lmhComponenttRegistrationInfoSize = componentDataHeader.Size;
            IntPtr lmhComponentRegistrationInfoPointer = Marshal.AllocHGlobal(lmhComponenttRegistrationInfoSize);


            Marshal.StructureToPtr(lmhComponentRegistrationData, lmhComponentRegistrationInfoPointer, false);

            int status = -1;

            try
            {
                // An exception from the native register call is logged and rethrown, so
                // _instanceId keeps its previous value.
                status = (int)CallBackNativeMethods.LMH_WrapRegisterComponent(lmhComponentRegistrationInfoPointer);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                _logger.Log("LMHServiceProvider LMH_WrapRegisterComponent Message: " + exc.Message + " - InnerException: " + exc.InnerException?.Message, LogType.Error);
                throw;
            }

            // Marshalling the block back picks up what the native side wrote into it. The returned
            // id comes from this copy, not from status, so a nonzero status with a nonzero id
            // still counts as success.
            LMHComponentRegistrationData componentRegistrationData = (LMHComponentRegistrationData)Marshal.PtrToStructure(lmhComponentRegistrationInfoPointer, typeof(LMHComponentRegistrationData));
            _instanceId = componentRegistrationData.InstanceId;
            _logger.Log($"LMHServiceProvider LMH_WrapRegisterComponent success: {status} - instanceID: {_instanceId}");
            

            // Blocks the calling thread for 300 ms before the notify, and again for 300 ms after
            // it.
            Thread.Sleep(300);

            // Sends LEM_COMMAND_NOTIFY_ERROR with the test event to the LLM service for the new
            // id; its status is only logged and does not affect the return value.
            status = (int)CallBackNativeMethods.LMH_WrapCallServiceFunction(_instanceId, LMH_SERVICE_ID.LMH_SERVICE_LLM, LEM_COMMAND.LEM_COMMAND_NOTIFY_ERROR, notifyErrorDataSize, notifyErrorDataPointer);

  

            _logger.Log($"LMHServiceProvider LMH_WrapCallServiceFunction success: {status}");
            Thread.Sleep(300);

            _logger.Log($"LMHServiceProvider LMH_WrapUnregisterComponent success: {status}");

            // Success is judged by a nonzero instance id alone.
            if (_instanceId != IntPtr.Zero)
            {
                _logger.Log($"LMHServiceProvider InitLogging InstanceId: {_instanceId}");
                _logger.Log("LMHServiceProvider InitLogging after");
                return _instanceId;
            }
            else
            {
                _logger.Log("LMHServiceProvider InitLogging failed, stopping service!", LogType.Warning);
                _logger.Log("LMHServiceProvider InitLogging after");
                return IntPtr.Zero;
            }

        }

        public void FreeHGlobalMemory()
        {
        }

        /// <summary>
        /// Same sequence as InitLLM, including the 600 ms of sleeps, but it registers and notifies
        /// through LMH_SERVICE_LEM; it also overwrites _instanceId.
        /// </summary>
        public IntPtr InitLEMLogging()
        {
            _logger.Log("LMHServiceProvider InitLogging before");
            IntPtr instanceId = IntPtr.Zero;
            IntPtr resultDataPointer = IntPtr.Zero;
            string name = "FASTUIRuntime" + "\0";
            string instancePath = string.Empty + "\0";
            IntPtr namePointer = Marshal.StringToHGlobalAnsi(name);
            IntPtr instancePathPointer = Marshal.StringToHGlobalAnsi(instancePath);


            LEMRegistrationInfo lemRegistrationInfo = new LEMRegistrationInfo
            {
                Version = 1,
                ComponentName = namePointer,
                Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                TextRefId = (ushort)LEM_RESOURCES.LEM_CMP_RES_TORDATRA_DEV_LAM,
                AdditionalCmpInfos = 0
            };

            LMHDataHeader serviceDataHeader = new LMHDataHeader
            {
                Version = 1,
                Size = Unsafe.SizeOf<LMHServiceRegistrationData>()
            };

            LMHDataHeader componentDataHeader = new LMHDataHeader
            {
                Version = 1,
                Size = Unsafe.SizeOf<LMHComponentRegistrationData>()
            };

            LEMNotifyErrorData notifyErrorData = new LEMNotifyErrorData
            {
                Version = 1,
                ErrorID = LEM_EVENT_ID.LEM_EVENT_TEST_PLUGIN,
                Severity = LEM_SEVERITY.LEM_SEVERITY_WARNING,
                Priority = LEM_EVENT_PRIORITY.LEM_EVENT_PRIORITY_DEFAULT,
                Group = LEM_EVENT_TARGET_GROUP.LEM_EVENT_TARGET_GROUP_NOTIFY_012,
                EventControl = LEM_EVENT_CONTROL.LEM_EVENT_CONTROL_DEFAULT,
                ParameterCount = 0,
                Parameters = IntPtr.Zero
            };
            int notifyErrorDataSize = Unsafe.SizeOf<LEMNotifyErrorData>();
            IntPtr notifyErrorDataPointer = Marshal.AllocHGlobal(notifyErrorDataSize);

            try
            {
                Marshal.StructureToPtr(notifyErrorData, notifyErrorDataPointer, false);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                throw;
            }

            LEMClearErrorData clearErrorData = new LEMClearErrorData
            {
                Version = 1,
                EventId = LEM_EVENT_ID.LEM_EVENT_TEST_CLEAR
            };

            int clearErrorDataSize = Unsafe.SizeOf<LEMClearErrorData>();
            IntPtr clearErrorDataPointer = Marshal.AllocHGlobal(clearErrorDataSize);

            Marshal.StructureToPtr(clearErrorData, clearErrorDataPointer, false);

            int registrationInfoSize = Unsafe.SizeOf<LEMRegistrationInfo>();
            IntPtr registrationInfoPointer = Marshal.AllocHGlobal(registrationInfoSize);

            resultDataPointer = Marshal.AllocHGlobal(Unsafe.SizeOf<IntPtr>());

            Marshal.StructureToPtr(lemRegistrationInfo, registrationInfoPointer, false);

            LMHServiceRegistrationData lmhServiceRegistrationData;
            lmhServiceRegistrationData = new LMHServiceRegistrationData
            {
                DataHeader = serviceDataHeader,
                ServiceId = LMH_SERVICE_ID.LMH_SERVICE_LEM,
                SizeOfRegistrationData = registrationInfoSize,
                RegistrationData = registrationInfoPointer,
                ServiceAvailable = 0,
                ServiceVersion = 0,
                RegistrationStatus = LMH_ERROR_CODES.LMH_NOT_SUPPORTED,
                SizeOfResultData = Unsafe.SizeOf<IntPtr>(),
                ResultData = resultDataPointer
            };

            int serviceRegistrationInfoSize = Unsafe.SizeOf<LMHServiceRegistrationData>();
            IntPtr serviceRegistrationInfoPointer = Marshal.AllocHGlobal(serviceRegistrationInfoSize);

            try
            {
                Marshal.StructureToPtr(lmhServiceRegistrationData, serviceRegistrationInfoPointer, false);
            }

            catch (Exception exc)
            {
            }

            LMHComponentRegistrationData lmhComponentRegistrationData = new LMHComponentRegistrationData
            {
                DataHeader = componentDataHeader,
                ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_APPLICATION,
                Layer = LEM_LAYER.LMH_LEM_LAYER_FUNCTIONAL,
                Active = 1,
                ComponentName = namePointer,
                InstancePath = instancePathPointer,
                ServiceRegistrationDataSize = Unsafe.SizeOf<LMHServiceRegistrationData>(),
                ServiceRegistrationData = serviceRegistrationInfoPointer,
                InstanceId = instanceId
            };

            int lmhComponenttRegistrationInfoSize = componentDataHeader.Size;
            IntPtr lmhComponentRegistrationInfoPointer = Marshal.AllocHGlobal(lmhComponenttRegistrationInfoSize);


            Marshal.StructureToPtr(lmhComponentRegistrationData, lmhComponentRegistrationInfoPointer, false);

            int status = -1;

            try
            {
                status = (int)CallBackNativeMethods.LMH_WrapRegisterComponent(lmhComponentRegistrationInfoPointer);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                _logger.Log("LMHServiceProvider LMH_WrapRegisterComponent Message: " + exc.Message + " - InnerException: " + exc.InnerException?.Message, LogType.Error);
                throw;
            }

            LMHComponentRegistrationData componentRegistrationData = (LMHComponentRegistrationData)Marshal.PtrToStructure(lmhComponentRegistrationInfoPointer, typeof(LMHComponentRegistrationData));
            _instanceId = componentRegistrationData.InstanceId;
            _logger.Log($"LMHServiceProvider LMH_WrapRegisterComponent success: {status} - instanceID: {_instanceId}");


            Thread.Sleep(300);

            // The notify goes through the LEM service, matching the service registered above.
            status = (int)CallBackNativeMethods.LMH_WrapCallServiceFunction(_instanceId, LMH_SERVICE_ID.LMH_SERVICE_LEM, LEM_COMMAND.LEM_COMMAND_NOTIFY_ERROR, notifyErrorDataSize, notifyErrorDataPointer);



            _logger.Log($"LMHServiceProvider LMH_WrapCallServiceFunction success: {status}");
            Thread.Sleep(300);

            _logger.Log($"LMHServiceProvider LMH_WrapUnregisterComponent success: {status}");

            if (_instanceId != IntPtr.Zero)
            {
                _logger.Log($"LMHServiceProvider InitLogging InstanceId: {_instanceId}");
                _logger.Log("LMHServiceProvider InitLogging after");
                return _instanceId;
            }
            else
            {
                _logger.Log("LMHServiceProvider InitLogging failed, stopping service!", LogType.Warning);
                _logger.Log("LMHServiceProvider InitLogging after");
                return IntPtr.Zero;
            }
        }

        public bool CloseLogging(IntPtr instanceId)
        {
            return true;
        }

        /// <summary>
        /// Notifies the event with the given parameters to the frame's LEM service for the component
        /// instanceId and, with clearLogEntry, clears it again; returns the frame's answer. The method
        /// completes synchronously despite being async.
        /// </summary>
        public async Task<LMH_ERROR_CODES> CreateLogEntry(IntPtr instanceId, LEM_EVENT_ID eventID, LEM_SEVERITY severity, LEM_EVENT_PRIORITY priority, LEM_EVENT_TARGET_GROUP targetGroup, LEM_EVENT_CONTROL eventControl, bool clearLogEntry)
        {
            _logger.Log("LMHServiceProvider CreateLogEntry Notify before");
            // Parameters is left at its default, the zero pointer, which the other notify
            // structures set explicitly.
            LEMNotifyErrorData notifyErrorData = new LEMNotifyErrorData
            {
                Version = 1,
                ErrorID = eventID,
                Severity = severity,
                Priority = priority,
                Group = targetGroup,
                EventControl = eventControl,
                ParameterCount = 0
            };
            int notifyErrorDataSize = Unsafe.SizeOf<LEMNotifyErrorData>();
            IntPtr notifyErrorDataPointer = Marshal.AllocHGlobal(notifyErrorDataSize);

            try
            {
                Marshal.StructureToPtr(notifyErrorData, notifyErrorDataPointer, false);
            }
            catch
            {
                // ignored
            }

            // Starting at LMH_SUCCESS means a notify call that throws is only logged, and the
            // method carries on as if it had succeeded, so the clear is still sent when requested.
            var result = LMH_ERROR_CODES.LMH_SUCCESS;

            try
            {
                result = (LMH_ERROR_CODES)CallBackNativeMethods.LMH_WrapCallServiceFunction(instanceId, LMH_SERVICE_ID.LMH_SERVICE_LEM, LEM_COMMAND.LEM_COMMAND_NOTIFY_ERROR, notifyErrorDataSize, notifyErrorDataPointer);
                _logger.Log($"LMHServiceProvider LMH_CallServiceFunction Notify - Result: {result}");
            }
            catch (Exception exp)
            {
                _logger.Log("LMHServiceProvider InitLogging InstanceId: " + exp.Message, LogType.Warning);
            }

            _logger.Log("LMHServiceProvider CreateLogEntry Notify after");
            // A notify that returns anything but success is returned at once. Example:
            // LMH_NOT_SUPPORTED comes back and no clear is attempted.
            if (result != LMH_ERROR_CODES.LMH_SUCCESS) return result;
            if (clearLogEntry)
            {

                // The clear uses the same event id as the notify, so it targets the entry just
                // created.
                LEMClearErrorData clearErrorData = new LEMClearErrorData
                {
                    Version = 1,
                    EventId = eventID
                };

                int clearErrorDataSize = Unsafe.SizeOf<LEMClearErrorData>();
                IntPtr clearErrorDataPointer = Marshal.AllocHGlobal(clearErrorDataSize);

                try
                {
                    Marshal.StructureToPtr(clearErrorData, clearErrorDataPointer, false);
                }

                finally
                {
                }

                _logger.Log("LMHServiceProvider CreateLogEntry Clear before");
                // This call has no catch, so a native exception here faults the returned task
                // instead of being logged.
                result = (LMH_ERROR_CODES)CallBackNativeMethods.LMH_WrapCallServiceFunction(instanceId, LMH_SERVICE_ID.LMH_SERVICE_LEM, LEM_COMMAND.LEM_COMMAND_CLEARERROR, clearErrorDataSize, clearErrorDataPointer);
                _logger.Log($"LMHServiceProvider LMH_CallServiceFunction Clear - Result: {result}");
                _logger.Log("LMHServiceProvider CreateLogEntry Clear after");
            }

            // Returns the clear result when a clear ran, otherwise the notify result.
            return result;
        }
    }
}
