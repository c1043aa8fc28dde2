#pragma warning disable 1591

namespace RaldeRen.Server.Interop {
    
    
    /// <summary>
    /// ComImport with a Guid makes a cast of a wrapped COM object to this type call QueryInterface
    /// for that IID. InterfaceIsIUnknown lays out the methods in declaration order right after
    /// QueryInterface, AddRef and Release, with no IDispatch slots, so reordering, inserting or
    /// removing a member sends every later call to the wrong native slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1AC60856-E703-492F-9318-5DAB059BCE17")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IExtendedAlarmInfo {
        
        /// <summary>
        /// Without PreserveSig the runtime checks the native HRESULT and throws an exception on
        /// failure, and the int returned here is the final [out, retval] value. The marshaler
        /// copies the BSTR out into a managed string and frees the native one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetChannelInfo([System.Runtime.InteropServices.InAttribute()] int lChannelID, out int plParam, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrDescription);
        
        /// <summary>
        /// The stream arrives as a runtime callable wrapper that holds a native reference until it
        /// is collected or released with Marshal.ReleaseComObject. The uint return is the retval,
        /// not the HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        uint GetExtendedAlarmInfo([System.Runtime.InteropServices.InAttribute()] int lAlarmNo, [System.Runtime.InteropServices.InAttribute()] int lChannelID, [System.Runtime.InteropServices.InAttribute()] uint lcidCurrent, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] out System.Runtime.InteropServices.ComTypes.IStream ppIStream);
        
        /// <summary>
        /// The string goes in as a BSTR allocated for the call and freed afterwards, and a null
        /// string is passed as a null BSTR. The int result comes back through the hidden retval
        /// slot.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Channel2ID([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrChannel);
    }

    /// <summary>
    /// Both methods carry PreserveSig, so the int returned is the native HRESULT itself. A failure
    /// raises no exception, so callers must test for a negative value or pass it to
    /// Marshal.ThrowExceptionForHR.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("10DEA49A-E703-4FAD-A577-D28C93F95D62")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFastTrendChannel {

        /// <summary>
        /// Both IntPtr buffers pass through as raw addresses with no marshaling. The caller must
        /// build them in the layout the native side reads and keep them pinned or in unmanaged
        /// memory for the whole call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int RecordTrendValues([System.Runtime.InteropServices.In()] int lArchiveID, [System.Runtime.InteropServices.In()] int lTrendID, [System.Runtime.InteropServices.In()] int lValues, [System.Runtime.InteropServices.In()] System.IntPtr pdTimeStamps, [System.Runtime.InteropServices.In()] System.IntPtr pvValues);

        /// <summary>
        /// Same buffer ownership and raw HRESULT result as RecordTrendValues, but without the
        /// archive argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int RecordItemValues([System.Runtime.InteropServices.In()] int lItemID, [System.Runtime.InteropServices.In()] int lValues, [System.Runtime.InteropServices.In()] System.IntPtr pdTimeStamps, [System.Runtime.InteropServices.In()] System.IntPtr pvValues);
    }
    
    /// <summary>
    /// Every member returns void and lacks PreserveSig, so a managed class can implement this
    /// interface and be handed to native code as a COM callable wrapper. An exception escaping an
    /// implementation is turned into a failing HRESULT for the native caller.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("5924CED6-E703-4809-B1D3-9D4E9B162E5E")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHistoricalAlarmEvents3 {
        
        /// <summary>
        /// The DateTime arguments are converted from OLE Automation DATE values, so they have
        /// DateTimeKind.Unspecified and no time-zone information. By COM convention the caller owns
        /// in-parameters, so an implementation that needs the pointed-to data after returning must
        /// copy it out, for example with Marshal.Copy or Marshal.PtrToStringBSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnRequestedAlarmData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] int lAlarmCount, [System.Runtime.InteropServices.In()] System.IntPtr pAlarms, [System.Runtime.InteropServices.In()] System.IntPtr pbstrHistoricalFilenames, [System.Runtime.InteropServices.In()] System.IntPtr plHistoricalAlarmIDs, [System.Runtime.InteropServices.In()] System.IntPtr pbHasNotes);
        
        /// <summary>
        /// The BSTR is copied into a managed string before the implementation runs, so the
        /// implementation can keep it after returning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnAlarmTicker([System.Runtime.InteropServices.In()] int lEvent, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrParam1, [System.Runtime.InteropServices.In()] int lParam2);
        
        /// <summary>
        /// Compared with OnRequestedAlarmData, this adds a leading transaction id and two more raw
        /// pointers. The signature gives none of the IntPtr arguments an element type or length, so
        /// the implementation must know the native layout itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnRequestedAlarmData2([System.Runtime.InteropServices.In()] int transactionId, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] int lAlarmCount, [System.Runtime.InteropServices.In()] System.IntPtr pAlarms, [System.Runtime.InteropServices.In()] System.IntPtr pbstrHistoricalFilenames, [System.Runtime.InteropServices.In()] System.IntPtr plHistoricalAlarmIDs, [System.Runtime.InteropServices.In()] System.IntPtr pbstrUsers, [System.Runtime.InteropServices.In()] System.IntPtr pbstrMachines, [System.Runtime.InteropServices.In()] System.IntPtr pbHasNotes);
        
        /// <summary>
        /// This keeps its slot after OnRequestedAlarmData2, even though its parameters are those of
        /// OnRequestedAlarmData plus a leading transaction id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnRequestedAlarmData3([System.Runtime.InteropServices.In()] int lTransactionID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] int lAlarmCount, [System.Runtime.InteropServices.In()] System.IntPtr pAlarms, [System.Runtime.InteropServices.In()] System.IntPtr pbstrHistoricalFilenames, [System.Runtime.InteropServices.In()] System.IntPtr plHistoricalAlarmIDs, [System.Runtime.InteropServices.In()] System.IntPtr pbHasNotes);
    }
    
    /// <summary>
    /// Methods are bound by slot, so the obsolete GetAlarmData2 declaration must stay in place to
    /// keep GetAlarmData3 at its native offset.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("81628E63-E703-4A80-9E0B-8FF1D80E0F0F")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHistoricalAlarms3 {
        
        /// <summary>
        /// ref int passes the address of the caller's variable, and because int is blittable it is
        /// pinned rather than copied, so [In] does not hide native writes to it. The four out
        /// IntPtr values are raw native addresses that the marshaler never frees, and the int
        /// result is the retval.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int GetAlarmData([System.Runtime.InteropServices.In()] uint dwClientCookie, [System.Runtime.InteropServices.In()] int lRequiredStates, [System.Runtime.InteropServices.In()] ref ALARM_MODE pAMStates, [System.Runtime.InteropServices.In()] int lMinPriority, [System.Runtime.InteropServices.In()] int lMaxPriority, [System.Runtime.InteropServices.In()] int lRequiredGroups, [System.Runtime.InteropServices.In()] ref int plGroups, [System.Runtime.InteropServices.In()] int lRequiredClassIDs, [System.Runtime.InteropServices.In()] ref int plClassIDs, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] int bAsync, out System.IntPtr ppAlarms, out System.IntPtr ppbstrHistoricalFilenames, out System.IntPtr pplHistoricalAlarmIDs, out System.IntPtr ppbHasNotes);
        
        /// <summary>
        /// The out pointer returns unconverted, so reading and releasing what it points to is the
        /// caller's job. The int return is the retval.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int EnumFiles(out System.IntPtr ppbstrFilename);
        
        /// <summary>
        /// The returned BSTR is copied into a managed string and freed by the marshaler, and a
        /// failing HRESULT throws instead of returning.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetFilePath();
        
        /// <summary>
        /// The path is sent as a BSTR that lives only for the call, so by COM convention the native
        /// side copies it if it keeps it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetFilePath([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath);
        
        /// <summary>
        /// A null BSTR from the native side comes back as null rather than an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string GetCurrentFile();
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void NewFile([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename);
        
        /// <summary>
        /// Both stamps come back converted from OLE Automation DATE values, so they carry
        /// DateTimeKind.Unspecified. Callers must apply any time-zone rule themselves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void FileInfo([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, out System.DateTime pdFromStamp, out System.DateTime pdToStamp);
        
        /// <summary>
        /// Obsolete with error set to true makes any managed call a compile error, while the
        /// declaration still reserves the native slot between FileInfo and GetAlarmData3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Obsolete("No longer supported use GetAlarmData3", true)]
        void GetAlarmData2([System.Runtime.InteropServices.In()] uint dwClientCookie, [System.Runtime.InteropServices.In()] int lTransactionID, [System.Runtime.InteropServices.In()] int lRequiredStates, [System.Runtime.InteropServices.In()] System.IntPtr pAMStates, [System.Runtime.InteropServices.In()] int lMinPriority, [System.Runtime.InteropServices.In()] int lMaxPriority, [System.Runtime.InteropServices.In()] int lRequiredGroups, [System.Runtime.InteropServices.In()] System.IntPtr plGroups, [System.Runtime.InteropServices.In()] int lRequiredClassIDs, [System.Runtime.InteropServices.In()] System.IntPtr plClassIDs, [System.Runtime.InteropServices.In()] int lRequiredAlarms, [System.Runtime.InteropServices.In()] System.IntPtr plAlarms, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrUser, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMachine);
        
        /// <summary>
        /// It has no out parameters, so its only feedback to the caller is an exception when the
        /// native HRESULT fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetAlarmData3([System.Runtime.InteropServices.In()] uint dwClientCookie, [System.Runtime.InteropServices.In()] int lTransactionID, [System.Runtime.InteropServices.In()] int lRequiredStates, [System.Runtime.InteropServices.In()] System.IntPtr pAMStates, [System.Runtime.InteropServices.In()] int lMinPriority, [System.Runtime.InteropServices.In()] int lMaxPriority, [System.Runtime.InteropServices.In()] int lRequiredGroups, [System.Runtime.InteropServices.In()] System.IntPtr plGroups, [System.Runtime.InteropServices.In()] int lRequiredClassIDs, [System.Runtime.InteropServices.In()] System.IntPtr plClassIDs, [System.Runtime.InteropServices.In()] int lRequiredAlarms, [System.Runtime.InteropServices.In()] System.IntPtr plAlarms, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrFilename, [System.Runtime.InteropServices.In()] System.DateTime dFromStamp, [System.Runtime.InteropServices.In()] System.DateTime dToStamp, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrUser, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrMachine);
    }
    
    /// <summary>
    /// Objects are registered under either a class GUID or a string key, and each Register method
    /// has a Revoke and a Get counterpart that take the same kind of key.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F349FB96-E703-11D2-B566-006008103DE4")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IIFController {
        
        /// <summary>
        /// pUnk is handed over as an IUnknown pointer. For a managed object that is a COM callable
        /// wrapper, whose lifetime then depends on the references the native side holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterObject([System.Runtime.InteropServices.In()] System.Guid clsidServer, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pUnk);
        
        /// <summary>
        /// System.Guid is passed by value as the native 16-byte GUID structure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RevokeObject([System.Runtime.InteropServices.In()] System.Guid clsidServer);
        
        /// <summary>
        /// The IUnknown result is wrapped in a runtime callable wrapper. Casting it to another
        /// interface issues QueryInterface and throws InvalidCastException if that interface is
        /// unsupported.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        object GetObject([System.Runtime.InteropServices.In()] System.Guid clsidServer);
        
        /// <summary>
        /// Same as RegisterObject, but keyed by a string sent as a BSTR instead of a GUID.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RegisterObjectByP([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrProgID, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] object pUnk);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RevokeObjectByP([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrProgID);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        object GetObjectByP([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrProgID);
    }
    
    /// <summary>
    /// Apart from the name passed to EnterProject, none of the project methods takes a project
    /// argument, so they act on whatever state the native object keeps between calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("36EF9B81-E703-11D2-97EA-00A024A8F6A1")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProject {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnterProject([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrProject);

        /// <summary>
        /// SERVER_STATE is the retval of the call, not the HRESULT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        SERVER_STATE RunProject();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void StopProject();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void LeaveProject();

        /// <summary>
        /// UnmanagedType.Struct on an object marshals it as a VARIANT. The result arrives as
        /// whatever managed type the VARIANT holds, such as an array for a SAFEARRAY, so callers
        /// must type-test it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void BrowseProjects([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] out object pvtProjects);
        
        /// <summary>
        /// Three out values plus an int retval, with both strings returned as managed copies of
        /// BSTRs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int ProjectInfo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string pbstrPath, out int pnLoadMode);
        
        /// <summary>
        /// The uint return is the retval, and the object comes back through an out IUnknown pointer
        /// wrapped as a runtime callable wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        uint RequestCommunicator([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] out object ppUnk);
        
        /// <summary>
        /// [In] on a ref object marshals the interface pointer inward only, so a change the native
        /// side makes to it is not copied back to the caller's variable. The wrapper keeps its
        /// reference until Marshal.ReleaseComObject or collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ReleaseCommunicator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] ref object ppUnk, [System.Runtime.InteropServices.In()] uint dwId);
        
        /// <summary>
        /// Shares ReleaseCommunicator's signature, so the same in-only ref marshaling applies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DestroyCommunicator([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)] ref object ppUnk, [System.Runtime.InteropServices.In()] uint dwId);
        
        /// <summary>
        /// A bool in a COM interface method marshals as VARIANT_BOOL by default, so any nonzero
        /// native value becomes true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool CurrentProjectIsUTC();
    }
}

#pragma warning restore 1591
