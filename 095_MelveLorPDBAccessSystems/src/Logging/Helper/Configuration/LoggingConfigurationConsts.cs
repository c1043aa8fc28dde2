/*
 * Defines the string keys that name the columns of the logging configuration, grouped in a nested
 * class, with each key's value spelled exactly like its identifier.
 */
namespace MelveLor.PDB.Access.Systems.Logging.Helper.Configuration
{
    internal class LoggingConfigurationConsts
    {
        /// <summary>
        /// These keys are compile-time constants, so their text is copied into the code that uses
        /// them at build time, and changing a value takes effect only after that code is rebuilt.
        /// </summary>
        internal class Columns
        {
            internal const string FileName = "FileName";
            internal const string ParamNames = "ParamNames";
            internal const string MaxSizeKb = "MaxSizeKb";
            internal const string MaxFiles = "MaxFiles";
            internal const string FastSave = "FastSave";
            internal const string DataSystem = "DataSystem";
            internal const string DataServer = "DataServer";
            internal const string DataServerUsername = "DataServerUsername";
            internal const string DataServerPassword = "DataServerPassword";
            internal const string UseMachineName = "UseMachineName";
            internal const string Trigger = "Trigger";
            internal const string FlushFileBuffers = "FlushFileBuffers";
            internal const string SaveUsers = "SaveUsers";
            internal const string DontLogInitialValues = "DontLogInitialValues";
            internal const string DontLogProcessValues = "DontLogProcessValues";
            internal const string SystemUserText = "SystemUserText";
            internal const string LogPath = "LogPath";
            internal const string PageEvent = "PageEvent";
        }
    }
}
