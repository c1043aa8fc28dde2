/*
 * Holds the recipe definitions in a tree: the system owns one RecipeConfig and a lazily created
 * collection of recipes, and each recipe lazily owns its items and sub-recipes. Name setters read
 * the old name before storing the new one and then call NameHasChanged, and the config setters
 * call SetParent, so each child knows its owner. Recipe and RecipeItem build their localizable
 * keys from fixed prefixes. TryGetHierarchicalItemByLocalizableName parses those same prefixes, so
 * a key built here leads back to its item.
 */
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel
{
    /// <summary>
    /// Recipe definitions of the project with their settings.
    /// </summary>
    public partial class RecipeSystem : SystemBase
    {
        private RecipeConfig config;
        private RecipeCollection recipes;

        public RecipeSystem()
        {
            // Assigned through the property rather than the field so the new config gets this
            // system as its parent.
            this.Config = new RecipeConfig();
        }

        public RecipeConfig Config
        {
            get { return this.config; }
            set
            {
                this.config = value;
                // A null config is stored as is; the null-conditional call skips SetParent for it.
                this.config?.SetParent(this, nameof(Config));
            }
        }

        public RecipeCollection Recipes
        {
            // Created on first read with this system as parent and the member name "Recipes";
            // later reads return the same instance.
            get { return this.recipes ?? (this.recipes = new RecipeCollection(this)); }
        }

        public override bool TryGetHierarchicalItemByLocalizableName(string localizableKey, out IHierarchicalItem hierarchicalItem)
        {
            hierarchicalItem = null;
            // Keys of other systems are turned away here, before the narrower recipe prefixes are
            // tried.
            if (!localizableKey.StartsWith("@RecipeSystem"))
            {
                return false;
            }
            // Matches the prefix that Recipe.GetLocalizableName puts in front of the recipe's
            // Name.
            if (localizableKey.TryGetFullName("@RecipeSystem.Recipes.", out var recipeName))
            {
                hierarchicalItem = this.Recipes.GetValueOrDefault(recipeName);
                return hierarchicalItem != null;
            }
            if (localizableKey.TryGetGroupAndName("@RecipeSystem.Members.", out var groupAndName))
            {
                // The group part selects the recipe and the name part the item within it; an
                // unknown recipe gives null through the null-conditional call instead of throwing.
                hierarchicalItem = this.Recipes.GetValueOrDefault(groupAndName.group)?.Items.GetValueOrDefault(groupAndName.name);
                return hierarchicalItem != null;
            }
            return false;
        }
    }

    public partial class RecipeConfig : ConfigurationBase<RecipeSystem>
    {
        public RecipeConfig()
        {
            // Set in the constructor, so a new config sorts by SortIndex unless told otherwise.
            this.SortMode = RecipeSortMode.SortIndex;
        }

        /// <summary>
        /// Order of the items of a recipe when they are sorted without a given mode.
        /// </summary>
        public RecipeSortMode SortMode { get; set; }
    }

    public partial class RecipeCollection : HierarchicalCollection<RecipeSystem, Recipe>
    {
        internal RecipeCollection(RecipeSystem parent)
            : base(parent, "Recipes")
        {
        }
    }

    /// <summary>
    /// A recipe: its items (variables), sub-recipes, the variables that drive it and where its
    /// files are stored.
    /// </summary>
    public partial class Recipe : LocalizableItemDefinitionBase<RecipeSystem>
    {
        private string name;
        private IStorageHandlerConfiguration storageHandlerConfiguration;
        private RecipeItemCollection items;
        private SubRecipeCollection subRecipes;

        public Recipe()
        {
            // Recipes start enabled; without this the bool would default to false.
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            // The old name must be read before the field changes, because NameHasChanged needs the
            // key the item was known by.
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }
        public string NameInBufferVariableFullName { get; set; }
        public string DescriptionInBufferVariableFullName { get; set; }
        public string SaveVariableFullName { get; set; }
        public string LoadVariableFullName { get; set; }
        public string SetVariableFullName { get; set; }
        public string GetVariableFullName { get; set; }
        public bool CryptEngine { get; set; }
        public bool IncludeSubRecipesInFile { get; set; }
        public bool SaveRecipeValueChanges { get; set; }
        public bool SetRecipeValuesToProcessOnChange { get; set; }
        public bool GetValuesFromProcessOnChange { get; set; }
        public bool SaveRecipeValuesOnChange { get; set; }

        /// <summary>
        /// Logging category of this recipe's events.
        /// </summary>
        public string LoggingCategoryName { get; set; }

        public IStorageHandlerConfiguration StorageHandlerConfiguration
        {
            get { return this.storageHandlerConfiguration; }
            set
            {
                this.storageHandlerConfiguration = value;
                // Like Config: a non-null configuration is attached to this recipe under the
                // member name; null is stored without a parent.
                this.storageHandlerConfiguration?.SetParent(this, nameof(StorageHandlerConfiguration));
            }
        }

        public RecipeItemCollection Items
        {
            get { return this.items ?? (this.items = new RecipeItemCollection(this)); }
        }

        public SubRecipeCollection SubRecipes
        {
            get { return this.subRecipes ?? (this.subRecipes = new SubRecipeCollection(this)); }
        }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@RecipeSystem.Recipes." + Name;
    }

    /// <summary>
    /// One variable of a recipe, named by the variable's full name.
    /// </summary>
    public partial class RecipeItem : LocalizableItemDefinitionBase<Recipe>
    {
        private string name;

        public RecipeItem()
        {
            // Items start enabled, like recipes.
            this.Enabled = true;
        }

        public string Name
        {
            get { return this.name; }
            set { var oldName = GetName(); this.name = value; this.NameHasChanged(oldName); }
        }

        public bool Enabled { get; set; }

        public int SortIndex { get; set; }

        public override string GetName() => Name;

        protected override string GetLocalizableName() => "@RecipeSystem.Members." + this.Parent?.Name + "." + Name;
    }

    /// <summary>
    /// A recipe of another type stored with this one; the variable names the file to load.
    /// </summary>
    public partial class SubRecipe : ItemDefinitionBase<Recipe>
    {
        private string recipeName;

        public bool Enabled { get; set; }

        public string RecipeFileNameVariableFullName { get; set; }

        /// <summary>
        /// Name of the recipe type; it is the key within the sub-recipes of a recipe.
        /// </summary>
        public string RecipeName
        {
            get { return this.recipeName; }
            // RecipeName is this sub-recipe's key, so a change is reported through NameHasChanged,
            // the same way Name is for other items.
            set { var oldName = GetName(); this.recipeName = value; this.NameHasChanged(oldName); }
        }

        public override string GetName() => RecipeName;
    }
}
