/*
 * Builds the unmanaged data blocks handed to the native component and service functions. Each
 * helper fills a struct, copies it with Marshal.StructureToPtr into memory from
 * Marshal.AllocHGlobal, and returns the pointer and byte size. Registration is built bottom-up:
 * LmhServiceRegistrationDataHeader makes a header, LmhServiceRegistrationData wraps LEM
 * registration info in a service record, and LmhComponentRegistrationData copies that record into
 * its own block and embeds the pointer in the component record. None of these helpers free what
 * they allocate, so every returned or embedded pointer stays owned by the caller.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using FAST.UI.Runtime;
using FAST.UI.Service.Provider.Contracts.LEM;
using FAST.UI.Service.Provider.Contracts.LMH;

namespace FAST.UI.Service.Provider
{
    public class LMHServiceLogging
    {
        /// <summary>
        /// Returns the byte size and, through the out parameter, a new block holding a version-1
        /// request to clear component errors.
        /// </summary>
        public static int ClearErrorDataSize(out IntPtr clearErrorDataPointer)
        {
            var clearErrorData = new LEMClearErrorData
            {
                Version = 1,
                EventId = LEM_EVENT_ID.LEM_EVENT_MAINTENANCE_MANUAL_LEM_CLEAR_COMPONENT_ERRORS
            };

            // The same size is used for the allocation and as the return value, so the count a
            // caller passes on matches the block.
            var clearErrorDataSize = Unsafe.SizeOf<LEMClearErrorData>();
            clearErrorDataPointer = Marshal.AllocHGlobal(clearErrorDataSize);

            try
            {
                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure whose references need releasing.
                Marshal.StructureToPtr(clearErrorData, clearErrorDataPointer, false);
            }
            finally
            {
            }

            return clearErrorDataSize;
        }

        /// <summary>
        /// Works like ClearErrorDataSize, but the block holds a version-1 error notification at low
        /// priority with ParameterCount 0, so no parameter data follows it.
        /// </summary>
        public static int NotifyErrorDataSize(out IntPtr notifyErrorDataPointer)
        {
            var notifyErrorData = new LEMNotifyErrorData
            {
                Version = 1,
                ErrorID = LEM_EVENT_ID.LEM_EVENT_RESERVED_FIRST,
                Severity = LEM_SEVERITY.LEM_SEVERITY_RECOVER,
                Priority = LEM_EVENT_PRIORITY.LEM_EVENT_PRIORITY_LOW,
                Group = LEM_EVENT_TARGET_GROUP.LEM_EVENT_TARGET_GROUP_4,
                EventControl = 0,
                ParameterCount = 0
            };

            var notifyErrorDataSize = Unsafe.SizeOf<LEMNotifyErrorData>();
            notifyErrorDataPointer = Marshal.AllocHGlobal(notifyErrorDataSize);

            try
            {
                Marshal.StructureToPtr(notifyErrorData, notifyErrorDataPointer, false);
            }
            finally
            {
            }

            return notifyErrorDataSize;
        }

        /// <summary>
        /// Returns a component record typed as hardware in the data-processing layer and marked
        /// active, pointing at a copy of the given service record and at the caller's name, path
        /// and instance pointers.
        /// </summary>
        public static LMHComponentRegistrationData LmhComponentRegistrationData(
            LMHDataHeader lmhComponentRegistrationDataHeader,
            IntPtr componentNameStringPointer,
            IntPtr instancePathStringPointer,
            LMHServiceRegistrationData lmhServiceRegistrationData,
            IntPtr instanceId)
        {
            var serviceRegistrationDataSize = Unsafe.SizeOf<LMHServiceRegistrationData>();
            var serviceRegistrationDataPointer = Marshal.AllocHGlobal(serviceRegistrationDataSize);
            // The service record is a struct copied into its own block here, so changing the
            // lmhServiceRegistrationData argument afterwards does not reach what the native side
            // reads.
            Marshal.StructureToPtr(lmhServiceRegistrationData, serviceRegistrationDataPointer, false);

            var lmhComponentRegistrationData = new LMHComponentRegistrationData
            {
                DataHeader = lmhComponentRegistrationDataHeader,
                ComponentType = LMH_COMPONENT_TYPE.LMH_COMPONENT_TYPE_HARDWARE,
                Layer = LEM_LAYER.LEM_LAYER_DATAPROCESSING,
                Active = 1,
                ComponentName = componentNameStringPointer,
                InstancePath = instancePathStringPointer,
                ServiceRegistrationDataSize = Unsafe.SizeOf<LMHServiceRegistrationData>(),
                ServiceRegistrationData = serviceRegistrationDataPointer,
                InstanceId = instanceId
            };

            return lmhComponentRegistrationData;
        }

        /// <summary>
        /// Wraps lemRegistrationInfo in an error-management service record, with the info copied
        /// into one new block and a pointer-sized block reserved as the result area.
        /// </summary>
        public static LMHServiceRegistrationData LmhServiceRegistrationData(LMHDataHeader lmhServiceRegistrationDataHeader,
                LEMRegistrationInfo lemRegistrationInfo, IntPtr lemComponent)
        {
            var registrationDataSize = Unsafe.SizeOf<LEMRegistrationInfo>();
            var registrationDataPointer = Marshal.AllocHGlobal(registrationDataSize);
            // The result area is exactly one pointer wide, the same size SizeOfResultData reports
            // below.
            lemComponent = Marshal.AllocHGlobal(Unsafe.SizeOf<IntPtr>());

            LMHServiceRegistrationData lmhServiceRegistrationData;

            try
            {
                // The registration info is copied now, so the record points at a snapshot rather
                // than at the struct argument.
                Marshal.StructureToPtr(lemRegistrationInfo, registrationDataPointer, false);

                lmhServiceRegistrationData = new LMHServiceRegistrationData
                {
                    DataHeader = lmhServiceRegistrationDataHeader,
                    ServiceId = LMH_SERVICE_ID.LMH_SERVICE_ERRORMANAGEMENT,
                    SizeOfRegistrationData = registrationDataSize,
                    RegistrationData = registrationDataPointer,
                    ServiceAvailable = 0,
                    ServiceVersion = 0,
                    RegistrationStatus = LMH_ERROR_CODES.LMH_ERR_BASE_SERVICE_ALREADY_REGISTERED,
                    SizeOfResultData = Unsafe.SizeOf<IntPtr>(),
                    ResultData = lemComponent
                };
            }
            finally
            {
            }

            return lmhServiceRegistrationData;
        }

        /// <summary>
        /// Sets only Version 1 and the given Size. Size is taken as passed, with no check against
        /// the record the header leads.
        /// </summary>
        public static LMHDataHeader LmhServiceRegistrationDataHeader(int lmhServiceRegistrationDataSize)
        {
            var lmhServiceRegistrationDataHeader = new LMHDataHeader
            {
                Version = 1,
                Size = lmhServiceRegistrationDataSize
            };

            return lmhServiceRegistrationDataHeader;
        }
    }
}
