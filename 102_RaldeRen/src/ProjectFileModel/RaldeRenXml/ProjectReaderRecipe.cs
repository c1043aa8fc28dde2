/*
 * Reads the RecipeSystem branch of a project XML file into a RecipeSystem of recipes, each holding
 * sub-recipes and items. The reader descends Recipes, then Recipe, then SubRecipes and Items with
 * their SubRecipe and Item elements; each level records the depth of its own element and stops on
 * returning to that depth or on the matching end tag, so control drops back to the caller's loop.
 * An empty RecipeSystem element gives null.
 */
using System;
using System.Xml;
using RaldeRen.ProjectFileModel.Internals;

namespace RaldeRen.ProjectFileModel.RaldeRenXml
{
    internal class ProjectReaderRecipe : IProjectReader
    {
        public string RootElementName => "RecipeSystem";

        public SystemBase ReadProjectBranch(XmlReader xmlReader)
        {
            // A self-closing RecipeSystem has no content, so null is returned instead of an empty
            // system.
            if (xmlReader.IsEmptyElement)
                return null;

            var recipeSystem = new RecipeSystem();

            var rootDepth = xmlReader.Depth;
            while (xmlReader.Read() && (xmlReader.Depth > rootDepth))
            {
                switch (xmlReader.Name)
                {
                    case "Recipes":
                        ReadRecipes(xmlReader, recipeSystem.Recipes);
                        break;
                    case "RecipeSystem":
                        return recipeSystem;
                    case "Settings":
                    default:
                        break;
                }
            }
            return recipeSystem;
        }

        private void ReadRecipes(XmlReader xmlReader, RecipeCollection recipes)
        {
            // A self-closing Recipes holds no recipes; reading on would consume the nodes that
            // follow it.
            if (xmlReader.IsEmptyElement)
                return;
            // The loop ends on the Recipes end tag or on returning to this depth, leaving the
            // reader there for the caller's next Read.
            var recipesDepth = xmlReader.Depth;
            while (xmlReader.Read() && (xmlReader.Depth > recipesDepth) && (xmlReader.Name != "Recipes" || xmlReader.NodeType != XmlNodeType.EndElement))
            {
                // Each "Recipe" start element is added once, whether self-closing or not.
                if (xmlReader.Name == "Recipe" && xmlReader.NodeType == XmlNodeType.Element)
                {
                    // ReadRecipeDefinition also consumes the recipe's children, so the reader
                    // comes back on the Recipe end tag, or still on the Recipe element when it was
                    // self-closing.
                    recipes.Add(ReadRecipeDefinition(xmlReader));
                }
            }
        }

        /// <summary>
        /// Bit flags of the Options attribute; Enum.Parse accepts names or numbers, so
        /// Options="WriteThru, SaveSPS" and Options="5" both set WriteThru and SaveSPS.
        /// </summary>
        [Flags]
        internal enum RecipeOptions
        {
            None = 0,
            WriteThru = 1,          // Set Recipe-Values to Process
            SaveThru = 2,
            SaveSPS = 4,            // Get Values from Process
        }

        internal Recipe ReadRecipeDefinition(XmlReader xmlReader)
        {
            // A missing or unparsable Options value gives None, which leaves all three on-change
            // switches below false.
            var recipeOptions = XmlHelper.ReadEnumAttribute<RecipeOptions>(xmlReader, "Options", RecipeOptions.None);
            // Each attribute maps to one property; missing flags are false, a missing Path gives
            // #ProjectDir#\Recipes\, stored as %RuntimeDataDir%\Recipes\, and a missing or
            // out-of-range MaxFiles gives 0.
            var recipe = new Recipe()
            {
                Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", false),
                Name = xmlReader.GetAttribute("Name"),
                NameInBufferVariableFullName = xmlReader.GetAttribute("ItmRecipeName"),
                DescriptionInBufferVariableFullName = xmlReader.GetAttribute("ItmDescription"),
                SaveVariableFullName = xmlReader.GetAttribute("ItmSave"),
                LoadVariableFullName = xmlReader.GetAttribute("ItmLoad"),
                SetVariableFullName = xmlReader.GetAttribute("ItmWrite"),
                GetVariableFullName = xmlReader.GetAttribute("ItmRead"),
                StorageHandlerConfiguration = new RecipeFileStorageHandlerConfiguration()
                {
                    Directory = XmlHelper.ReadStringAttribute(xmlReader, "Path", @"#ProjectDir#\Recipes\").RaldeRenPathToDirectory(),
                    Extension = xmlReader.GetAttribute("Extension"),
                    MaximumFileCount = XmlHelper.ReadUShortAttribute(xmlReader, "MaxFiles", 0),
                },
                CryptEngine = XmlHelper.ReadBoolAttribute(xmlReader, "DataManipulationSafety", false),
                IncludeSubRecipesInFile = XmlHelper.ReadBoolAttribute(xmlReader, "SaveSubRecipes", false),
                SaveRecipeValueChanges = XmlHelper.ReadBoolAttribute(xmlReader, "SaveChanges", false),
                SetRecipeValuesToProcessOnChange = recipeOptions.HasFlag(RecipeOptions.WriteThru),
                GetValuesFromProcessOnChange = recipeOptions.HasFlag(RecipeOptions.SaveSPS),
                SaveRecipeValuesOnChange = recipeOptions.HasFlag(RecipeOptions.SaveThru),
            };

            // Lese Unterelelemente an (z.Zt. SubRecipes und Items)
            var recipeDepth = xmlReader.Depth;
            if (xmlReader.IsEmptyElement)
                return recipe; //empty Recipe Definition without "SubRecipes" and "Items"

            // Children are read until the Recipe end tag or a node back at recipe depth;
            // SubRecipes and Items go to their own readers, and any other element is passed over.
            while (xmlReader.Read() && xmlReader.Depth > recipeDepth)
            {
                if (xmlReader.Name == "Recipe" && xmlReader.NodeType == XmlNodeType.EndElement)
                        return recipe;
                if (xmlReader.Name == "SubRecipes")
                    ReadSubRecipes(xmlReader, recipe.SubRecipes);
                else
                    if (xmlReader.Name == "Items")
                        ReadRecipeItems(xmlReader, recipe.Items);
            }
            return recipe;
        }

        /// <summary>
        /// Each "SubRecipe" start element is added once, whether self-closing or not.
        /// </summary>
        private void ReadSubRecipes(XmlReader xmlReader, SubRecipeCollection subRecipes)
        {
            if (xmlReader.IsEmptyElement)
                return;

            // The loop stops on the SubRecipes end tag or on returning to this depth; each
            // SubRecipe keeps On (default false), Item and Type.
            var subReciepsDepth = xmlReader.Depth;
            while (xmlReader.Read() && (xmlReader.Depth > subReciepsDepth) && (xmlReader.Name != "SubRecipes" || xmlReader.NodeType != XmlNodeType.EndElement))
            {
                if (xmlReader.Name == "SubRecipe" && xmlReader.NodeType == XmlNodeType.Element)
                {
                    var subRecipe = new SubRecipe
                    {
                        Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", false),
                        RecipeFileNameVariableFullName = xmlReader.GetAttribute("Item"),
                        RecipeName = xmlReader.GetAttribute("Type")
                    };
                    subRecipes.Add(subRecipe);
                }
            }
        }

        internal void ReadRecipeItems(XmlReader xmlReader, RecipeItemCollection recipeItems)
        {
            if (xmlReader.IsEmptyElement)
                return;

            var itemDepth = xmlReader.Depth;
            while (xmlReader.Read() && (xmlReader.Depth > itemDepth) && (xmlReader.Name != "Items" || xmlReader.NodeType != XmlNodeType.EndElement))
            {
                // Each "Item" start element is added once, whether self-closing or not.
                if (xmlReader.Name == "Item" && xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Items default to enabled when On is missing, unlike recipes and sub-recipes.
                    var recipeItem = new RecipeItem
                    {
                        Enabled = XmlHelper.ReadBoolAttribute(xmlReader, "On", true),
                        Name = xmlReader.GetAttribute("Name")
                    };
                    recipeItems.Add(recipeItem);
                }
            }
        }
    }
}
