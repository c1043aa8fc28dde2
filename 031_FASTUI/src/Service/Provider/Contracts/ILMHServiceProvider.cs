using System;
using System.Threading.Tasks;

using FAST.UI.LMH.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    /// <summary>
    /// Provides component information and log entries on the runtime's LEM logging system.
    /// </summary>
    public interface ILMHServiceProvider
    {
        #region Methoden

        bool LMHChangedFunction(String xml);

        #endregion

        #region Properties

        ILMH LMHFunctionView { get; set; }
        bool LMHServiceActive { get; set; }

        #region Events
        event EventHandler<LMHChangedEventArgs> LMHChanged;

        #endregion

        #endregion

        #region Methoden

        /// <summary>
        /// Looks up a component by its instance ID string.
        /// </summary>
        ILMHComponent ReadComponentInformation(String instanceId);

        /// <summary>
        /// Creates a log entry in the LEM logging system on the runtime side.
        /// May be used to verify the LXD file entries of a client.
        /// </summary>
        Task<Runtime.LMH_ERROR_CODES> CreateLogEntry(IntPtr instanceId, FAST.UI.Runtime.LEM_EVENT_ID eventID,
            FAST.UI.Runtime.LEM_SEVERITY severity,
            FAST.UI.Runtime.LEM_EVENT_PRIORITY priority,
            FAST.UI.Runtime.LEM_EVENT_TARGET_GROUP targetGroup,
            FAST.UI.Runtime.LEM_EVENT_CONTROL eventControl,
            bool clearLogEntry);

        /// <summary>
        /// Registers the client on the LEM system. This is the first server system call a LEM client application
        /// needs to call. Otherwise the system calls will not succeed.
        /// </summary>
        IntPtr InitLEMLogging();

        /// <summary>
        /// Close the current active client registration. This is oftenly used just before the application is ending.
        /// </summary>
        bool CloseLogging(IntPtr instanceId);
        #endregion
    }
}
