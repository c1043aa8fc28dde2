/*
 * Holds COM interface identifiers as string constants, each built by splicing VERSION into the
 * second group of a GUID. Every part of each concatenation is constant, so the compiler folds them
 * into literals, which lets them appear in attribute arguments such as Guid. For example,
 * AlarmDefs becomes "a1409a46-E703-4154-a232-a3899d631e02", the value written on IAlarmDefs.
 * Because they are consts, the strings are copied into every assembly that references them at
 * compile time, so a change here only reaches those assemblies once they are rebuilt.
 */
using System.Diagnostics.CodeAnalysis;

namespace RaldeRen.Runtime.Interop
{
    /// <summary>
    /// The suppression silences the code-analysis rule about a type name matching a namespace name
    /// and has no effect at run time.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public static class InterfaceIds
    {
        /// <summary>
        /// Changing this value changes every identifier below at once, but the Guid attributes on
        /// IAlarmDefs and IAlarmFromServer3 spell "E703" literally and would not change with it.
        /// </summary>
        public const string VERSION = "E703";

        /// <summary>
        /// Passing true to Obsolete turns any use of this constant into a compile error rather than
        /// a warning, and the message names the replacement.
        /// </summary>
        [System.Obsolete("interface no longer supported use AlarmToServer3", true)]
        public const string AlarmToServer2 = "80A431A1-" + VERSION + "-4187-AA14-E1B7405835B3";
        public const string AlarmToServer3 = "241F4FBA-" + VERSION + "-4A14-89EB-E5583AB1E83B";
        /// <summary>
        /// This value keeps its lowercase hex; Guid parsing ignores case, but an ordinal string
        /// comparison against an uppercase spelling would not match.
        /// </summary>
        public const string AlarmDefs = "a1409a46-" + VERSION + "-4154-a232-a3899d631e02";
        [System.Obsolete("interface no longer supported use AlarmFromServer3", true)]
        public const string AlarmFromServerX = "595C5BC0-" + VERSION + "-11D3-8330-0080C8462341";
        public const string AlarmFromServer3 = "3718C4A4-" + VERSION + "-4F85-902D-6F6D5CDF296A";

        /// <summary>
        /// Like the other retired members, this one pairs an error-level Obsolete with a successor
        /// whose name ends in 3.
        /// </summary>
        [System.Obsolete("interface no longer supported use HistoricalAlarms3", true)]
        public const string HistoricalAlarms2 = "3424259E-" + VERSION + "-4804-AFBA-900C9BF894F3";
        public const string HistoricalAlarms3 = "81628E63-" + VERSION + "-4A80-9E0B-8FF1D80E0F0F";
        public const string HistoricalAlarmNotes = "0DC42E32-" + VERSION + "-4FCF-84D8-FD494897C154";

        [System.Obsolete("interface no longer supported use HistoricalAlarmEvents3", true)]
        public const string HistoricalAlarmEvents2 = "E27E2DEE-" + VERSION + "-4645-B532-8283ED5E9271";
        public const string HistoricalAlarmEvents3 = "5924CED6-" + VERSION + "-4809-B1D3-9D4E9B162E5E";

        /// <summary>
        /// Versions of one interface, such as VWRecipeInfo and VWRecipeInfo2, are separate
        /// constants with unrelated values, so choosing one selects a distinct interface.
        /// </summary>
        public const string VWRecipe2 = "70AC8E03-" + VERSION + "-4FA1-8BE8-A01E26985FAB";
        public const string VWRecipeInfo = "1EA867D9-" + VERSION + "-411E-95BA-76C01D13FC5A";
        public const string VWRecipeInfo2 = "24B79DD0-" + VERSION + "-4064-A180-05B8D33647A1";
        public const string VWRecipeEvents = "179CEEB6-" + VERSION + "-4FF2-A44A-F3A19D4E1500";
        public const string VWRecipeEvents2 = "3C57AD29-" + VERSION + "-4890-83E4-88409AFC4BCA";

        public const string FileTransfer = "F349FB93-" + VERSION + "-11D2-B566-006008103DE4";
        public const string IFController = "F349FB96-" + VERSION + "-11D2-B566-006008103DE4";
        public const string Project = "36EF9B81-" + VERSION + "-11D2-97EA-00A024A8F6A1";
        public const string VWEMEvents = "36EF9B82-" + VERSION + "-11D2-97EA-00A024A8F6A1";
        public const string VWCookieInfo = "F7BA80A3-" + VERSION + "-4CA3-9A03-451926D9F337";
        public const string ExtendedAlarmInfo = "1AC60856-" + VERSION + "-492F-9318-5DAB059BCE17";

        public const string VWUserMgt = "410FCA10-" + VERSION + "-4516-8E6D-22E0390221F2";
        public const string VWRights = "FA51B384-" + VERSION + "-4A5C-BA04-D1BE36641582";
        public const string VWUserGroups = "88C85B5D-" + VERSION + "-48D2-860B-F2F5EF84C953";
        public const string VWMachineGroups = "63529E36-" + VERSION + "-4488-A9A2-6EC875228FAF";
        public const string VWUserEvents = "179A35BE-" + VERSION + "-468D-8E2C-6D03CCE3E371";

        public const string VWHistoricalLogs2 = "8C093B5A-" + VERSION + "-4942-B624-ECFE26E2F8A5";
        public const string VWHistoricalLogNotes = "316785FA-" + VERSION + "-4487-9015-D27CE2BB8877";
        public const string VWLogEvents = "11D71B3F-" + VERSION + "-4BCE-A9B1-852592915D48";

        public const string VWControl = "5BE21341-" + VERSION + "-11D2-97EA-00A024A8F6A1";
        public const string VWEvents = "5BE21343-" + VERSION + "-11D2-97EA-00A024A8F6A1";
        public const string VWItemLock = "C9E36F0C-" + VERSION + "-4CA2-8546-0D363388EDAC";
        public const string VWItemLockEvents = "FBEABB90-" + VERSION + "-4AAC-A0F2-D8DE9EF05D6B";
        public const string VWItemInfo = "0714AC83-" + VERSION + "-4785-93A8-4ACF416A9F58";
        public const string VWItemInfo2 = "00FB2243-" + VERSION + "-47CC-B5A7-B5E457525E19";
        public const string VWDisplayUnit = "7C1A9017-" + VERSION + "-4CA8-A97D-780CAA9ED194";
        public const string VWItemControl = "617D41AE-" + VERSION + "-489B-80A6-F287D915EDFF";
        public const string VWItemControlEvents = "6D0711EC-" + VERSION + "-4E76-8893-FCF705E34743";

        /// <summary>
        /// TrendData, TrendBrowser and TrendEvents differ only in their first group, so a slip in
        /// one hex digit there yields another of these identifiers or an unknown one.
        /// </summary>
        public const string TrendData = "FBC34523-" + VERSION + "-11D3-8399-0080C8462341";
        public const string TrendBrowser = "FBC34522-" + VERSION + "-11D3-8399-0080C8462341";
        public const string TrendControl = "69271FA0-" + VERSION + "-11D4-8549-0080C8462341";
        public const string TrendEvents = "FBC34524-" + VERSION + "-11D3-8399-0080C8462341";
        public const string FastTrendChannel = "10DEA49A-" + VERSION + "-4FAD-A577-D28C93F95D62";

        public const string SecretService = "D3857770-" + VERSION + "-11D4-851A-0080C8462341";

        public const string Text = "CB940D92-" + VERSION + "-11D3-83BC-0080C8462341";

        public const string VWLogConfig = "EAC4D7DA-" + VERSION + "-424E-82D7-BAE26676FB34";
        public const string VWLogging = "389C8808-" + VERSION + "-496A-B422-C9C751E58AEB";

        public const string VWService = "3CF6D3E1-" + VERSION + "-11D2-97EA-00A024A8F6A1";
        public const string VWServiceEvents = "3CF6D3E2-" + VERSION + "-11D2-97EA-00A024A8F6A1";

        public const string ObjectService = "C9948485-" + VERSION + "-4729-86DC-5EB6B39C4363";

        public const string SystemLog = "4660C210-" + VERSION + "-11D3-83AD-0080C8462341";
    }
}
