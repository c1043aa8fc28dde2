// Stand-in for the communicator object that the native runtime's manager hands to each client
// (IProject.RequestCommunicator): variable access (IVWControl, IVWItemControl, IVWItemInfo,
// IVWItemLock, IVWDisplayUnit) on the variables of the running project, and the licence service
// (ISecretService), which refuses every licence. It serves no text, alarm, trend, recipe, logging
// or user services; the MDB project runtime leaves those unconnected.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using RaldeRen.Server.Interop;

namespace RaldeRen.Server.Native
{
    public class NativeCommunicator : IVWControl, IVWItemControl, IVWItemInfo, IVWItemLock, IVWDisplayUnit, ISecretService, IConnectionPointContainer
    {
        /// <summary>OPC_E_INVALIDHANDLE, the error of a handle the project does not have.</summary>
        private const int OpcInvalidHandle = unchecked((int)0xC0040001);

        /// <summary>The licence number of a refused licence (below 0: no licence).</summary>
        private const int NoLicense = -1;

        private readonly Func<NativeProject> project;
        private readonly ConnectionPoints connectionPoints = new ConnectionPoints(typeof(IVWEvents), typeof(IVWItemControlEvents), typeof(IVWItemLockEvents));

        internal NativeCommunicator(Func<NativeProject> project)
        {
            this.project = project;
        }

        private NativeProject Project => project() ?? throw new COMException("No project entered", unchecked((int)0x80004005));

        #region ISecretService

        /// <summary>There is no licence server: every licence is refused.</summary>
        public int GetALicenseToSolder(string bstrMachine, int nAccessMode, string bstrProject, string bstrReserved, int nReserved) => NoLicense;

        public void ReleaseLicense(int nLicense)
        {
        }

        #endregion

        #region IVWItemControl

        public int ItemID2Handle(string bstrItemID) => Project.GetHandle(bstrItemID);

        public string Handle2ItemID(int lItemHandle) => Project.Find(lItemHandle)?.Name;

        public string GetItemAccess(int lItemHandle) => throw new NotImplementedException();

        public void SetItemAccess(int lItemHandle, string bstrNewAccess) => throw new NotImplementedException();

        /// <summary>
        /// Reads the values: returns the error array and hands out value (VARIANT), quality and
        /// time stamp (FILETIME) arrays, all allocated with the COM task allocator for the caller
        /// to free.
        /// </summary>
        public IntPtr ReadSyncItems(uint dwCtrlCookie, int lItems, IntPtr plItemHandles, bool bAvoidCache, bool bInitialRead, out IntPtr ppvValues, out IntPtr ppwQualities, out IntPtr ppftTimestamps)
        {
            var handles = new int[lItems];
            Marshal.Copy(plItemHandles, handles, 0, lItems);

            var errors = new int[lItems];
            var qualities = new short[lItems];
            var timestamps = new long[lItems];
            ppvValues = Marshal.AllocCoTaskMem(16 * Math.Max(lItems, 1));
            for (int i = 0; i < lItems; i++)
            {
                var variable = Project.Find(handles[i]);
                errors[i] = variable == null ? OpcInvalidHandle : 0;
                qualities[i] = (short)(variable?.Quality ?? 0);
                timestamps[i] = (variable?.Timestamp ?? DateTime.UtcNow).ToFileTimeUtc();
                Marshal.GetNativeVariantForObject(variable?.Value, ppvValues + 16 * i);
            }

            ppwQualities = ToNative(qualities, sizeof(short), (a, p, n) => Marshal.Copy(a, 0, p, n));
            ppftTimestamps = ToNative(timestamps, sizeof(long), (a, p, n) => Marshal.Copy(a, 0, p, n));
            return ToNative(errors, sizeof(int), (a, p, n) => Marshal.Copy(a, 0, p, n));
        }

        /// <summary>Writes the values (VARIANT array) and returns the error array.</summary>
        public IntPtr WriteSyncItems(uint dwCtrlCookie, int lItems, IntPtr plItemHandles, IntPtr pvValues)
        {
            var handles = new int[lItems];
            Marshal.Copy(plItemHandles, handles, 0, lItems);

            var errors = new int[lItems];
            for (int i = 0; i < lItems; i++)
            {
                var value = Marshal.GetObjectForNativeVariant(pvValues + 16 * i);
                errors[i] = Project.Set(handles[i], value) ? 0 : OpcInvalidHandle;
            }

            return ToNative(errors, sizeof(int), (a, p, n) => Marshal.Copy(a, 0, p, n));
        }

        public void ReadAsyncItems(uint dwCookie, uint dwCtrlCookie, int lItems, IntPtr plItemHandles, bool bAvoidCache, int lTransactionID) => throw new NotImplementedException();

        public void WriteAsyncItems(uint dwCookie, uint dwCtrlCookie, int lItems, IntPtr plItemHandles, IntPtr pvValues, int lTransactionID) => throw new NotImplementedException();

        public IntPtr ChangeItemStates(uint dwCtrlCookie, int lItems, IntPtr plItemHandles, IntPtr plClientHandles, IntPtr pbActivations)
        {
            var handles = new int[lItems];
            Marshal.Copy(plItemHandles, handles, 0, lItems);
            var errors = new int[lItems];
            for (int i = 0; i < lItems; i++)
            {
                errors[i] = Project.Find(handles[i]) == null ? OpcInvalidHandle : 0;
            }

            return ToNative(errors, sizeof(int), (a, p, n) => Marshal.Copy(a, 0, p, n));
        }

        #endregion

        #region IVWControl

        public void StartEngine(uint dwReserved, ENGINE_MODE Mode, string bstrProject)
        {
        }

        public void GetRunMode(out int pnLoadMode, out int pnRunMode)
        {
            pnLoadMode = project() != null ? 1 : 0;
            pnRunMode = project()?.IsRunning == true ? 1 : 0;
        }

        public void GetActualProject(out string pbstrProject) => pbstrProject = project()?.Name;

        public void Connect(uint dwClientCookie)
        {
        }

        public void Disconnect(uint dwClientCookie)
        {
        }

        public void StopEngine(uint dwReserved)
        {
        }

        public void SetValue(int nVarNo, VISIVARIANT vvValue, string bstrText) => throw new NotImplementedException();

        public void GetValue(int nVarNo, out VISIVARIANT pvvValue, out string pbstrText) => throw new NotImplementedException();

        public void CheckInByName(uint dwCookie, string bsName, MESSAGE_MODE MessageMode, int lHandle, out int pnVarNo, out int pnVarType, out int pnDrvType, out int pnVarCount, out VISIVARIANT pvvValue, out string pbstrText) => throw new NotImplementedException();

        public void CheckInByNo(uint dwCookie, int nVarNo, MESSAGE_MODE MessageMode, int lHandle, out VISIVARIANT pvvValue, out string pbstrText) => throw new NotImplementedException();

        public void CheckOut(uint dwCookie, int nVarNo) => throw new NotImplementedException();

        public void AddRunningForm(string bstrForm, out int pnFormID) => throw new NotImplementedException();

        public void ReleaseRunningForm(int nFormID) => throw new NotImplementedException();

        public void SetArray(int nVarNo, int nOffset, int nCount, object vtValue) => throw new NotImplementedException();

        public void GetArray(int nVarNo, int nOffset, int nCount, out object pvtValue) => throw new NotImplementedException();

        public void GetObjectInfo(int nOCTypeMask, out int pnCount, out object pvtInfo) => throw new NotImplementedException();

        public void GetVarInfo(out int pnStructCount, out int pnVarCount, out object pvtInfo) => throw new NotImplementedException();

        public void SetSystemAlarm(int nAlarmNo, int nPrior, string bsIndex, DateTime dTimeStamp) => throw new NotImplementedException();

        public void ClearSystemAlarm(int nAlarmNo, DateTime dTimeStamp) => throw new NotImplementedException();

        public int IsNewDatabase(ref int plVersion) => throw new NotImplementedException();

        #endregion

        #region IVWItemInfo

        public string GetExtItemInfo(int lItemHandle, out double pdftMaxVal, out double pdftMinVal) => throw new NotImplementedException();

        public void GetProperty(int lItemHandle, string bstrProperty, out object pvValue) => throw new NotImplementedException();

        #endregion

        #region IVWItemLock

        public void LockItem(uint dwClientCookie, int lItemHandle, int lTimeout) => throw new NotImplementedException();

        public void UnlockItem(uint dwClientCookie, int lItemHandle) => throw new NotImplementedException();

        public LOCK_STATE GetLockState(uint dwClientCookie, int lItemHandle) => LOCK_STATE.UNLOCKED;

        public void AddLockWatch(uint dwClientCookie, int lItemHandle) => throw new NotImplementedException();

        public void RemoveLockWatch(uint dwClientCookie, int lItemHandle) => throw new NotImplementedException();

        public object ReadLockedItem(uint dwClientCookie, int lItemHandle, bool bAvoidCache) => throw new NotImplementedException();

        public void WriteLockedItem(uint dwClientCookie, int lItemHandle, object vValue) => throw new NotImplementedException();

        public void UnlockClient(uint dwClientCookie)
        {
        }

        #endregion

        #region IVWDisplayUnit

        public int GetDisplayUnitFromName(string bstrName) => throw new NotImplementedException();

        public int GetDisplayUnitFromItemID(string bstrItemID) => throw new NotImplementedException();

        public int GetDisplayUnitFromItemHandle(int lItemHandle) => throw new NotImplementedException();

        public void GetDisplayUnitConversionValues(int lUnitID, int lSwitchID, out double pdftX1, out double pdftX2, out double pdftY1, out double pdftY2, out int plDecPointDisp, out string pbstrText) => throw new NotImplementedException();

        public int GetUnitInfo(int lUnitID, out string pbstrName, out string pbstrSwitch) => throw new NotImplementedException();

        public object CalculateValue(string bstrItemID, uint lcidCurrent, object vRawValue, out int plDecPoint, out string pbstrUnitText) => throw new NotImplementedException();

        public object ReverseCalculateValue(string bstrItemID, uint lcidCurrent, object vCookedValue, ushort vtRequested) => throw new NotImplementedException();

        #endregion

        /// <summary>
        /// Enumerating the connection points throws here, where COM's IConnectionPointContainer
        /// hands back an enumerator.
        /// </summary>
        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => connectionPoints.EnumConnectionPoints(out ppEnum);

        /// <summary>
        /// Only the three event interfaces given to connectionPoints are found; any other gives a
        /// null connection point rather than the CONNECT_E_NOCONNECTION failure of COM.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) => connectionPoints.FindConnectionPoint(ref riid, out ppCP);

        private static IntPtr ToNative<T>(T[] array, int elementSize, Action<T[], IntPtr, int> copy)
        {
            var pointer = Marshal.AllocCoTaskMem(elementSize * Math.Max(array.Length, 1));
            copy(array, pointer, array.Length);
            return pointer;
        }
    }
}
