/*
 * Presents a recipe row read from the project database as a Recipe. Instances come only from
 * Create, since the constructor is private. Every property reads through Mdb.Item when it is
 * accessed, so nothing is copied at creation. The members hide the base members with new, so a
 * caller holding the object as a plain Recipe reference gets the base members instead.
 */
using System;
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
namespace RaldeRen.Runtime
{
#pragma warning disable 612, 618
    internal class RecipeExt : Recipe
#pragma warning restore 612, 618
    {
#pragma warning disable CA1825
#pragma warning disable S3442 // "abstract" classes should not have "public" constructors
        private RecipeExt(ProjectFileFactoryMdb.RecipeMdb recipeMdb)
#pragma warning restore S3442 // "abstract" classes should not have "public" constructors
        {
            this.Mdb = recipeMdb;
        }
#pragma warning restore CA1825

        public static RecipeExt Create(ProjectFileFactoryMdb.RecipeMdb recipeMdb)
        {
            return new RecipeExt(recipeMdb);
        }

        internal ProjectFileFactoryMdb.RecipeMdb Mdb { get; }

        /// <summary>
        /// Builds the localizable name from the row's text id, for example TextID 42 gives "@$42".
        /// </summary>
        protected override string GetLocalizableName()
        {
            return string.Format("@${0}", Mdb.TextID);
        }

        public new RecipeItemCollection Items => Mdb.Item.Items;

        public new SubRecipeCollection SubRecipes => Mdb.Item.SubRecipes;

        public new string Name => Mdb.Item.Name;

        /// <summary>
        /// Reads Comment through the ItemDefinitionBase&lt;RecipeSystem&gt; view of the item rather
        /// than through a member of the item's own type.
        /// </summary>
        public new string Comment => ((ItemDefinitionBase<RecipeSystem>)Mdb.Item).Comment;

        public new string InitialRecipeName => Mdb.Item.InitialRecipeName;

        public new string InitialRecipeDescription => Mdb.Item.InitialRecipeDescription;

        public new IStorageHandlerConfiguration StorageHandlerConfiguration => Mdb.Item.StorageHandlerConfiguration;

        public new bool Enabled => Mdb.Item.Enabled;

        public new bool IncludeSubRecipesInFile => Mdb.Item.IncludeSubRecipesInFile;

        public new bool LoadOnStartup => Mdb.Item.LoadOnStartup;

        public new bool SaveRecipeValueChanges => Mdb.Item.SaveRecipeValueChanges;

        /// <summary>
        /// Both obsolete members still return the item's value; only their use is flagged.
        /// </summary>
        [Obsolete("Soll aktuell nicht unterstützt werden")]
        public new double ScalingFactor => Mdb.Item.ScalingFactor;

        [Obsolete("Soll aktuell nicht unterstützt werden")]
        public new string ScalingBaseVariableFullName => Mdb.Item.ScalingBaseVariableFullName;

        public new bool CryptEngine => Mdb.Item.CryptEngine;

        public new bool SetRecipeValuesToProcessOnChange => Mdb.Item.SetRecipeValuesToProcessOnChange;

        public new bool SaveRecipeValuesOnChange => Mdb.Item.SaveRecipeValuesOnChange;

        public new bool GetValuesFromProcessOnChange => Mdb.Item.GetValuesFromProcessOnChange;

        public new string LoggingCategoryName => Mdb.Item.LoggingCategoryName;

        /// <summary>
        /// The exposed name and the source name differ here: this property and
        /// DescriptionVariableFullName read the item's NameInBuffer and DescriptionInBuffer
        /// variable names.
        /// </summary>
        public new string RecipeBufferNameVariableFullName => Mdb.Item.NameInBufferVariableFullName;

        public new string DescriptionVariableFullName => Mdb.Item.DescriptionInBufferVariableFullName;

        public new string LoadVariableFullName => Mdb.Item.LoadVariableFullName;

        public new string SaveVariableFullName => Mdb.Item.SaveVariableFullName;

        public new string SetVariableFullName => Mdb.Item.SetVariableFullName;

        public new string GetVariableFullName => Mdb.Item.GetVariableFullName;
    }
}
