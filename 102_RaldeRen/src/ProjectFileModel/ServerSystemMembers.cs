using System;
using System.Linq;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    // Members of the recipe, trend, logging and user manager classes that the XAML data layer of
    // the project database (098) reads and writes.

    public partial class Recipe
    {
        public string InitialRecipeName { get; set; }
        public string InitialRecipeDescription { get; set; }
        public bool LoadOnStartup { get; set; }
        public string SendVariableFullName { get; set; }
        public string NameOnTriggerVariableFullName { get; set; }
        public string DescriptionOnTriggerVariableFullName { get; set; }
        public string NameInPlcVariableFullName { get; set; }
    }

    public partial class RecipeConfig
    {
        public RecipeFileFormat DefaultFileFormat { get; set; }
    }

    public partial class RecipeItem
    {
        public object DefaultValue { get; set; }
    }

    public partial class SubRecipe
    {
        public int SortIndex { get; set; }
    }

    public partial class TrendArchive
    {
        public int ScanTime { get; set; }
        public string StartStopVariableFullName { get; set; }
        public string ResetVariableFullName { get; set; }
    }

    public partial class TrendDataFilterConfigurationCollection
    {
        /// <summary>The trend's filter of kind <typeparamref name="T"/>, if it has one.</summary>
        public bool TryGetConfig<T>(out T config) where T : TrendDataFilterConfigurationBase
        {
            config = this.OfType<T>().FirstOrDefault();
            return config != null;
        }

        /// <summary>Sets the filter of kind <typeparamref name="T"/>, adding it first if the trend has none.</summary>
        public void SetConfig<T>(Action<T> setConfig) where T : TrendDataFilterConfigurationBase, new()
        {
            T config;
            if (!this.TryGetConfig(out config))
            {
                config = new T();
                this.Add(config);
            }
            setConfig(config);
        }
    }

    public partial class LoggingConfig
    {
        public bool SaveUserName { get; set; }
        public string SystemUserText { get; set; }
    }

    public partial class BadPassword
    {
        public bool Enabled { get; set; } = true;
    }
}
