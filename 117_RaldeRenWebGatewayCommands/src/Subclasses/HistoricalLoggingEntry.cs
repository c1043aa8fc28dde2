/*
 * Holds one historical logging record: an ID and full name, the category and event names each in
 * plain, localizable and localized form, and the user, machine, time stamp and text.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
    public class HistoricalLoggingEntry
    {
        public int ID { get; set; }
        public string FullName { get; set; }
        public string CategoryName { get; set; }
        public string LocalizableCategoryName { get; set; }
        public string LocalizedCategoryName { get; set; }
        public string EventName { get; set; }
        public string LocalizableEventName { get; set; }
        public string LocalizedEventName { get; set; }
        public string User { get; set; }
        public string Machine { get; set; }
        /// <summary>
        /// Unlike the name fields, the time stamp is held as a number, not a string.
        /// </summary>
        public long TimeStamp { get; set; }
        public string LocalizableText { get; set; }
        public string Text { get; set; }
    }
}
