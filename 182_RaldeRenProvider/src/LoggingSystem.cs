using System;
using System.Collections.Generic;
using System.Linq;
using MelveLor.PDB;

namespace RaldeRen.Provider
{
    /// <summary>
    /// The logging system over the Logging tree: the nodes under "Categories" are the categories,
    /// the nodes under a category its events, their attributes in the node's parameters (Cmt the
    /// comment); the configuration node's NewFileTrigger is the trigger variable. Texts and the
    /// file change event are not read; writes are refused while the project is read-only and not
    /// supported otherwise.
    /// </summary>
    internal class LoggingSystem : ILoggingSystem
    {
        private const string CategoriesKey = "Categories";

        private readonly Project project;

        public LoggingSystem(Project project)
        {
            this.project = project;
            project.Communicator.InitializeSystem(SystemTypes.Logging);
        }

        public IProject Project => this.project;

        public IEnumerable<Category> GetCategories()
        {
            return this.Children(CategoriesKey).Select(n => new Category { Name = n.Text, Comment = n.DBParameters["Cmt"]?.Value as string }).ToList();
        }

        public Category GetCategory(string name) => this.GetCategories().FirstOrDefault(c => c.Name == name);

        public IEnumerable<Event> GetEvents(string parentName)
        {
            Node category = this.Children(CategoriesKey).FirstOrDefault(n => n.Text == parentName);
            return this.Children(category?.Key).Select(n => new Event { Name = n.Text, Comment = n.DBParameters["Cmt"]?.Value as string }).ToList();
        }

        public Event GetEvent(string parentName, string name) => this.GetEvents(parentName).FirstOrDefault(e => e.Name == name);

        public LoggingConfiguration GetLoggingConfiguartion()
        {
            Node node = this.project.Communicator.GetSystemRoot(SystemTypes.Logging)?.FlatNodes["LoggingSystemConfiguration"];
            return node == null ? null : new LoggingConfiguration { TriggerVariable = node.DBParameters["NewFileTrigger"]?.Value as string };
        }

        public bool DeleteCategory(string name) => this.Refuse("DeleteCategory");

        public bool DeleteEvent(string parentName, string name) => this.Refuse("DeleteEvent");

        public bool InsertCategory(Category item) => this.Refuse("InsertCategory");

        public bool InsertEvent(string parentName, Event item) => this.Refuse("InsertEvent");

        public bool UpdateCategory(string name, Category item) => this.Refuse("UpdateCategory");

        public bool UpdateEvent(string parentName, string name, Event item) => this.Refuse("UpdateEvent");

        public bool UpdateLoggingConfiguartion(LoggingConfiguration item) => this.Refuse("UpdateLoggingConfiguartion");

        public bool InsertEvents(string parentName, IEnumerable<Event> items) => WriteEach.All(items, item => this.InsertEvent(parentName, item));

        private bool Refuse(string name) => this.project.Refuse(name);

        private IEnumerable<Node> Children(string key) => this.project.Children(SystemTypes.Logging, key);
    }
}
