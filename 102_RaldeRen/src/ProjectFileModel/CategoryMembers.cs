using System.Collections.Generic;

namespace RaldeRen.ProjectFileModel
{
    public partial class Category
    {
        /// <summary>
        /// The storage handlers the logging server writes the category's entries to.
        /// </summary>
        public List<string> StorageHandlerNames { get; set; } = new List<string>();
    }

    public partial class EventItem
    {
        /// <summary>
        /// The storage handlers the event's entries go to; empty means those of its category.
        /// </summary>
        public List<string> StorageHandlerNames { get; set; } = new List<string>();
    }

    public partial class LoggingConfig
    {
        /// <summary>
        /// The storage handlers for entries whose event and category name none.
        /// </summary>
        public List<string> DefaultStorageHandlerNames { get; set; } = new List<string>();
    }
}
