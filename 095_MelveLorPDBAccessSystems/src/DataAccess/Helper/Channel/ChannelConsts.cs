/*
 * Holds channel setting keys as compile-time string constants in two nested groups, Columns and
 * DataTableColumns, with no methods or state. Every value is the exact text of its identifier, so
 * ChannelConsts.Columns.Name yields "Name" and equals that literal wherever it is compared.
 */
namespace MelveLor.PDB.Access.Systems.DataAccess.Helper.Channel
{
    internal class ChannelConsts
    {
        /// <summary>
        /// Being const, these values are fixed at compile time and can serve as switch case labels
        /// or attribute arguments. Being internal, they can be used only within this assembly.
        /// </summary>
        internal class Columns
        {
            internal const string ProgID = "ProgID";
            internal const string Name = "Name";
            internal const string CreateItems = "CreateItems";
            internal const string BlobMode = "BlobMode";
            internal const string WriteSingleFieldElements = "WriteSingleFieldElements";
            internal const string Enabled = "Enabled";
            internal const string Comment = "Comment";
            internal const string HierarchBrowseSeparator = "HierarchBrowseSeparator";
            internal const string ShortDescriptor = "ShortDescriptor";
            internal const string ProgIDConfigTool = "ProgIDConfigTool";
            internal const string IsBrowsed = "IsBrowsed";
            internal const string Encryption = "Encryption";
            internal const string Security = "Security";
            /// <summary>
            /// This constant, ServerCertificate and DefaultAccesspath hold the same text as the
            /// like-named constants in OPCUAChannelConsts.Columns. The two are separate
            /// declarations, so editing one leaves the other unchanged.
            /// </summary>
            internal const string SecurityAndEncryptionOptions = "SecurityAndEncryptionOptions";
            internal const string ServerCertificate = "ServerCertificate";
            internal const string IsVirtual = "IsVirtual";
            internal const string BrowserStructurePrefix = "BrowserStructurePrefix";
            internal const string DefaultAccesspath = "DefaultAccesspath";
            internal const string IsDefaultChannel = "IsDefaultChannel";
        }

        /// <summary>
        /// No name here repeats one in Columns, so each key drawn from either nested group is
        /// distinct within ChannelConsts.
        /// </summary>
        internal class DataTableColumns
        {
            internal const string ID = "ID";
            internal const string Type = "Type";
            internal const string Browser = "Browser";
            internal const string BrowserConfig = "BrowserConfig";
            internal const string BrowserProperties = "BrowserProperties";
            internal const string Configuration = "Configuration";
            internal const string ComputerName = "ComputerName";
            internal const string OpcServerName = "OpcServerName";
            internal const string DriverName = "DriverName";
            internal const string ActivateItemsStatic = "ActivateItemsStatic";
            internal const string DontReadStartValuesSynchronous = "DontReadStartValuesSynchronous";
            internal const string RepeatReadingInCaseOfReadWriteConflict = "RepeatReadingInCaseOfReadWriteConflict";
            internal const string RetryConnectingAfterInitialization = "RetryConnectingAfterInitialization";
            internal const string IgnoreBadQualityValues = "IgnoreBadQualityValues";
            internal const string StartSuspended = "StartSuspended";
            internal const string ReconnectUnavailableVariables = "ReconnectUnavailableVariables";
            internal const string AcceptCompatibleStructureExtensions = "AcceptCompatibleStructureExtensions";
        }
    }
}
