namespace RaldeRen.Tools
{
    /// <summary>
    /// This enumeration deals similar to Windows event logs to classify different kinds of entries in files.
    /// </summary>
    public enum JournalizeType
    {
        /// <summary>
        /// The members mirror NotifyType in both name and order, so in each enum Information,
        /// Warning and Error are 0, 1 and 2.
        /// </summary>
        Information,
        Warning,
        Error
    }
}
