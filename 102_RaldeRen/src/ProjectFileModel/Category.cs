using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Logging category holding child categories and events.
    /// </summary>
    public partial class Category : LocalizableGroupDefinitionBase<LoggingSystem, Category>
    {
        private string name;
        private CategoryCollection categories;
        private EventItemCollection events;

        public Category()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        public CategoryCollection Categories
        {
            get { return this.categories ?? (this.categories = new CategoryCollection(this)); }
        }

        public EventItemCollection Events
        {
            get { return this.events ?? (this.events = new EventItemCollection(this)); }
        }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@LoggingSystem.Categories." + this.GetFullName();
    }

    /// <summary>
    /// Categories nest; the system and a category both store them under the name "Categories".
    /// </summary>
    public partial class CategoryCollection : HierarchicalGroupCollection<LoggingSystem, Category>
    {
        internal CategoryCollection(object parent)
            : base(parent, logSys => "Categories", category => "Categories")
        {
        }
    }

    public partial class EventItemCollection : HierarchicalCollection<Category, EventItem>
    {
        internal EventItemCollection(Category parent)
            : base(parent, "Events")
        {
        }
    }

    /// <summary>
    /// One logging event of a category; its parameters are the attached parameters.
    /// </summary>
    public partial class EventItem : LocalizableItemDefinitionBase<Category>
    {
        private string name;

        public EventItem()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        public override string GetName() => Name;

        public string LocalizableText => "@LoggingSystem.Events." + this.GetFullName() + "Text";

        public string TextId => GetServerTextId(LocalizableText);

        protected override string GetLocalizableName() => "@LoggingSystem.Events." + this.GetFullName();
    }

    /// <summary>
    /// Settings of the logging system.
    /// </summary>
    public partial class LoggingConfig : ConfigurationBase<LoggingSystem>
    {
        public LoggingConfig()
        {
            this.CreateSystemLoggingEntries = true;
        }

        /// <summary>
        /// When set, the system logging event managers add their categories and events to the
        /// project.
        /// </summary>
        public bool CreateSystemLoggingEntries { get; set; }
    }

    /// <summary>
    /// Where a system keeps its entries (files, ring buffer, SQL server).
    /// </summary>
    public partial interface IStorageHandlerConfiguration : IHierarchicalItem<IHierarchicalItem>
    {
    }

    public partial class StorageHandlerConfigurationCollection : HierarchicalCollection<IHierarchicalItem, IStorageHandlerConfiguration>
    {
        internal StorageHandlerConfigurationCollection(LoggingSystem parent)
            : base(parent, "StorageHandlerConfigurations")
        {
        }
    }
}
