using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// A logging category with its switch state and its events, given either as names or as event
    /// objects.
    /// </summary>
    public class LoggingCategory
    {
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string LocalizedName { get; set; }

        private List<string> eventNames;

        /// <summary>
        /// Return an List of event names with category prefix from the eventtype instances
        /// </summary>
        public List<string> Events
        {
            // A list set explicitly wins; otherwise names are built as "CategoryFullName.Name",
            // for example "Cat.Evt" from category "Cat" and event "Evt". Null when both are null;
            // a fresh list on every get, so adding to it changes nothing stored.
            get => eventNames ?? EventInstances?.Select(evt => $"{evt.CategoryFullName}.{evt.Name}").ToList();
            set => eventNames = value;
        }

        public string LocalizableText { get; set; }

        /// <summary>
        /// list of LoggingEvent objects
        /// </summary>
        public List<LoggingEvent> EventInstances { get; set; }
    }
}
