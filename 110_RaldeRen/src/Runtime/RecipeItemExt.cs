/*
 * Builds a RecipeItem from a recipe member row of the project database. Unlike RecipeExt, Create
 * copies the comment, text id, enabled flag, name, default value and sort index once, so later
 * changes to the row do not show up. It keeps the row itself in Mdb.
 */
using RaldeRen.ProjectFileModel;
using RaldeRen.ProjectFileModel.Internals;
namespace RaldeRen.Runtime
{
#pragma warning disable 612, 618
    internal class RecipeItemExt : RecipeItem
#pragma warning restore 612, 618
    {
#pragma warning disable CA1825
#pragma warning disable S3442 // "abstract" classes should not have "public" constructors
        private RecipeItemExt()
#pragma warning restore S3442 // "abstract" classes should not have "public" constructors
        {
        }
#pragma warning restore CA1825

        /// <summary>
        /// Instances come only from here, because the constructor is private.
        /// </summary>
        public static RecipeItem Create(ProjectFileFactoryMdb.RecipeItemMdb recipeMdb)
        {
            var item = new RecipeItemExt();

            ((ItemDefinitionBase<Recipe>)item).Comment = ((ItemDefinitionBase<Recipe>)recipeMdb.Item).Comment;
            item.TextID = recipeMdb.TextID;
            item.Enabled = recipeMdb.Item.Enabled;
            item.Name = recipeMdb.Item.Name;
            item.DefaultValue = recipeMdb.Item.DefaultValue;
            item.SortIndex = recipeMdb.Item.SortIndex;
            item.Mdb = recipeMdb;

            return item;
        }

        /// <summary>
        /// Uses the copied TextID, so an item with TextID 7 gets the localizable name "@$7".
        /// </summary>
        protected override string GetLocalizableName()
        {
            return string.Format("@${0}", TextID);
        }

        internal int TextID { get; set; }

        /// <summary>
        /// The member's default value from the database (TrcpRecipeMember.DefaultValue).
        /// </summary>
        internal object DefaultValue { get; set; }

        /// <summary>
        /// The database row the item was created from.
        /// </summary>
        internal ProjectFileFactoryMdb.RecipeItemMdb Mdb { get; set; }
    }
}
