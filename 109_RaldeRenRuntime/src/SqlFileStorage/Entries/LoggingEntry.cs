/*
 * Holds one logged event occurrence: the event it refers to, its timestamp with UTC offset and
 * language, the user and machine, references to localized text rows, and its parameter values.
 */
namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class LoggingEntry
    {
        public const string TableName = "LoggingEntries";
        public const string FkColumnEventName = "EventEntry_Id";
        
        private ParameterValueEntry[] parameterValues;

        public int Id { get; set; }
        public EventEntry Event { get; set; }
        public long Timestamp { get; set; }
        public int UTCOffset { get; set; }
        public int? Lcid { get; set; }
        public TextTableEntry LocalizedCategoryName { get; set; }
        public TextTableEntry LocalizedName { get; set; }
        public TextTableEntry LocalizedText { get; set; }
        public string UserName { get; set; }
        public string MachineName { get; set; }
        /// <summary>
        /// These id properties read through the referenced text rows and yield null when the row is
        /// absent or has no id yet.
        /// </summary>
        public int? LocalizedCategoryName_Id => LocalizedCategoryName?.Id;
        public int? LocalizedName_Id => LocalizedName?.Id;
        public int? LocalizedText_Id => LocalizedText?.Id;

        public ParameterValueEntry[] ParameterValues
        {
            get => parameterValues ?? new ParameterValueEntry[0];
            set => parameterValues = value;
        }
    }
}
