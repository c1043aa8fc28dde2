using System.Collections.Generic;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The logging system: event categories, events and the logging configuration.
    /// Objects are found by name (languages and unit states by LCID), inside their parent where they have one.
    /// </summary>
    public interface ILoggingSystem : ISystem
    {
        void DeleteCategory(string name);

        void DeleteEvent(string parentName, string name);

        IEnumerable<Category> GetCategories();

        Category GetCategory(string name);

        Event GetEvent(string parentName, string name);

        IEnumerable<Event> GetEvents(string parentName);

        LoggingConfiguration GetLoggingConfiguartion();

        void InsertCategory(Category item);

        void InsertEvent(string parentName, Event item);

        void UpdateCategory(string name, Category item);

        void UpdateEvent(string parentName, string name, Event item);

        void UpdateLoggingConfiguartion(LoggingConfiguration item);
    }
}
