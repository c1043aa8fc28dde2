using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The logging system: event categories, events and the logging configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ILoggingSystem : ISystem
    {
        bool DeleteCategory(string name);

        bool DeleteEvent(string parentName, string name);

        IEnumerable<Category> GetCategories();

        Category GetCategory(string name);

        Event GetEvent(string parentName, string name);

        IEnumerable<Event> GetEvents(string parentName);

        LoggingConfiguration GetLoggingConfiguartion();

        bool InsertCategory(Category item);

        bool InsertEvent(string parentName, Event item);

        bool UpdateCategory(string name, Category item);

        bool UpdateEvent(string parentName, string name, Event item);

        bool UpdateLoggingConfiguartion(LoggingConfiguration item);

        bool InsertEvents(string parentName, IEnumerable<Event> items);
    }
}
