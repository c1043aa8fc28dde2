/*
 * Models a project's trend recording as a tree: the trend system owns a config and its archives,
 * each archive owns a storage configuration and its trends, and each trend owns its data filters.
 * Every child gets its parent through SetParent or through the collection built with the owner, so
 * that names and localizable keys can be derived from the tree.
 * TryGetHierarchicalItemByLocalizableName walks that tree in reverse, turning a localizable key
 * back into an archive or a trend. An archive keeps the name of a historical storage configuration
 * equal to its own name, whichever of the two is set first.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Trend archives of the project, each with its trends.
    /// </summary>
    public partial class TrendSystem : SystemBase
    {
        private TrendConfig config;
        private ArchiveCollection archives;

        public TrendSystem()
        {
            // Assigning through the property, not the field, makes the new config's parent this
            // system.
            this.Config = new TrendConfig();
        }

        public TrendConfig Config
        {
            get { return this.config; }
            // A null config is stored as is and no parent is set.
            set
            {
                this.config = value;
                this.config?.SetParent(this, nameof(Config));
            }
        }

        public ArchiveCollection Archives
        {
            // The collection is created on first access, already bound to this system, so callers
            // never see null.
            get { return this.archives ?? (this.archives = new ArchiveCollection(this)); }
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            // Keys of other systems are turned away before any prefix parsing.
            if (!localizableKey.StartsWith("@TrendSystem"))
            {
                return false;
            }
            if (localizableKey.TryGetFullName("@TrendSystem.Archives.", out var archiveName))
            {
                // For "@TrendSystem.Archives.Main" the archive named "Main" is looked up; an
                // unknown name gives null and false.
                hierarchicalItem = this.Archives.GetValueOrDefault(archiveName);
                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetGroupAndName("@TrendSystem.Trends.", out var groupAndName))
            {
                // The group part names the archive and the name part, after TrimSuffix, names the
                // trend in it; if the archive is missing the ?. yields null and the result is
                // false.
                hierarchicalItem = this.Archives.GetValueOrDefault(groupAndName.group)?.Trends.GetValueOrDefault(groupAndName.name.TrimSuffix());
                return hierarchicalItem != null;
            }
            return false;
        }
    }

    public partial class TrendConfig : ConfigurationBase<TrendSystem>
    {
    }

    public partial class ArchiveCollection : HierarchicalCollection<TrendSystem, TrendArchive>
    {
        internal ArchiveCollection(TrendSystem parent)
            : base(parent, "Archives")
        {
        }
    }

    public partial class TrendArchive : LocalizableItemDefinitionBase<TrendSystem>
    {
        private string name;
        private IStorageHandlerConfiguration storageHandlerConfiguration;
        private TrendCollection trends;

        public TrendArchive()
        {
            // A new archive starts enabled, sampling cyclically, with file-based historical
            // storage that stays unnamed until Name is set.
            this.Enabled = true;
            this.SampleMode = SampleMode.Cyclic;
            this.StorageHandlerConfiguration = new HistoricalFileStorageHandlerConfiguration();
        }

        /// <summary>
        /// A historical storage configuration is named after its archive, the name the trend server looks its
        /// storage handler up by.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            // The old name is read before the field changes so NameHasChanged gets it; the storage
            // configuration is renamed afterwards.
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); this.NameStorageHandlerConfiguration(); }
        }

        public bool Enabled { get; set; }

        public SampleMode SampleMode { get; set; }

        public string TriggerVariableFullName { get; set; }

        public IStorageHandlerConfiguration StorageHandlerConfiguration
        {
            get { return this.storageHandlerConfiguration; }
            set
            {
                // Renaming here as well covers a configuration assigned after Name, so both orders
                // end with matching names.
                this.storageHandlerConfiguration = value;
                this.storageHandlerConfiguration?.SetParent(this, nameof(StorageHandlerConfiguration));
                this.NameStorageHandlerConfiguration();
            }
        }

        private void NameStorageHandlerConfiguration()
        {
            // Only historical configurations are renamed, and only once the archive has a name;
            // other kinds are left as they are.
            if (this.name != null && this.storageHandlerConfiguration is HistoricalStorageHandlerConfigurationBase historicalConfiguration)
                historicalConfiguration.Name = this.name;
        }

        public TrendCollection Trends
        {
            get { return this.trends ?? (this.trends = new TrendCollection(this)); }
        }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@TrendSystem.Archives." + Name;
    }

    public partial class TrendCollection : HierarchicalCollection<TrendArchive, Trend>
    {
        internal TrendCollection(TrendArchive parent)
            : base(parent, "Trends")
        {
        }
    }

    /// <summary>
    /// One recorded variable of an archive, with the filters its values pass before storing.
    /// </summary>
    public partial class Trend : LocalizableItemDefinitionBase<TrendArchive>
    {
        private string name;
        private TrendDataFilterConfigurationCollection dataFilters;

        public Trend()
        {
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        public string TrendVariableFullName { get; set; }

        public TrendDataFilterConfigurationCollection DataFilters
        {
            get { return this.dataFilters ?? (this.dataFilters = new TrendDataFilterConfigurationCollection(this)); }
        }

        public override string GetName() => Name;

        /// <summary>
        /// Shares the key of GetLocalizableName with "Text" appended, so the trend's display text
        /// has a key of its own.
        /// </summary>
        public string LocalizableText => "@TrendSystem.Trends." + this.GetFullName() + "Text";

        protected override string GetLocalizableName() => "@TrendSystem.Trends." + this.GetFullName();
    }

    public partial class TrendDataFilterConfigurationCollection : HierarchicalCollection<Trend, TrendDataFilterConfigurationBase>
    {
        internal TrendDataFilterConfigurationCollection(Trend parent)
            : base(parent, "DataFilters")
        {
        }
    }

    /// <summary>
    /// A filter of trend values; filters run by ascending Order. One filter of each kind per
    /// trend, keyed by its type name.
    /// </summary>
    public abstract partial class TrendDataFilterConfigurationBase : ParameterlessItemDefinitionBase<Trend>
    {
        /// <summary>
        /// Filters are applied from the lowest Order to the highest.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Because the type name is the item name, a trend holds at most one filter of each kind,
        /// and TryGetConfig and SetConfig find it by type.
        /// </summary>
        public override string GetName() => this.GetType().Name;
    }

    public partial class TrendHysteresisConfiguration : TrendDataFilterConfigurationBase
    {
        public TrendHysteresisMode Mode { get; set; }
        public string Value { get; set; }
        public string Minimum { get; set; }
        public string Maximum { get; set; }
    }

    public partial class TrendValueFilterConfiguration : TrendDataFilterConfigurationBase
    {
        public TrendValueFilterMode Mode { get; set; }
        public uint Depth { get; set; }
    }
}
