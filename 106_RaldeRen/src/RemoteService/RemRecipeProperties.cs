/*
 * Describes how a recipe class is configured: its name, sub-classes, member definitions, initial
 * file configuration, several behaviour flags and a logging category name. A member definition
 * gives a variable name with a default value, sort index, localizable text and comment. All
 * properties are plain settable data with Order attributes, and nothing here validates them or
 * links them to each other.
 */
using RaldeRen.NetCommands;
using RaldeRen.Runtime;

namespace RaldeRen.RemoteService
{
    public class RemRecipeSubClassDefinition
    {
        [Order(322)]
        public string Name
        {
            get;
            set;
        }

        [Order(325)]
        public string RecipeFileNameVariableFullName
        {
            get;
            set;
        }

        [Order(328)]
        public int SortIndex
        {
            get;
            set;
        }

        [Order(331)]
        public string Comment
        {
            get;
            set;
        }
    }

    public class RemRecipeClassDefinition
    {
        #region fields

        [Order(337)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Has no initializer, so it stays null until set, unlike MemberDefinitions, which starts
        /// as an empty array.
        /// </summary>
        [Order(340)]
        public RemRecipeSubClassDefinition[] SubClasses
        {
            get;
            set;
        }

        [Order(343)]
        public RemStorageHandlerConfiguration InitialRecipeFileConfiguration
        {
            get;
            set;
        }

        [Order(346)]
        public string InitialRecipeDescription
        {
            get;
            set;
        }

        [Order(349)]
        public bool IncludeSubRecipesInStorage
        {
            get;
            set;
        }

        [Order(352)]
        public RemRecipeMemberDefinition[] MemberDefinitions
        {
            get;
            set;
        } = new RemRecipeMemberDefinition[0];

        [Order(355)]
        public string LocalizableText
        {
            get;
            set;
        }

        [Order(358)]
        public string Comment
        {
            get;
            set;
        }

        [Order(361)]
        public bool IsServerSideRecipe
        {
            get;
            set;
        }

        [Order(364)]
        public bool LoadOnStartup
        {
            get;
            set;
        }

        //Class Events
        [Order(367)]
        public bool SaveRecipeValueChanges
        {
            get;
            set;
        }

        /// <summary>
        /// The four flags from SaveRecipeValueChanges to ReadValuesOnProcessChange are independent
        /// booleans, and no combination of them is rejected here.
        /// </summary>
        [Order(370)]
        public bool SetRecipeValuesToProcessOnChange
        {
            get;
            set;
        }

        [Order(373)]
        public bool SaveRecipeValuesOnChange
        {
            get;
            set;
        }

        [Order(376)]
        public bool ReadValuesOnProcessChange
        {
            get;
            set;
        }
        #endregion

        #region Logging Properties

        [Order(379)]
        public string LoggingCategoryName
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        ///     Gets the CV_SD_RmTryRecipeDataManipulation_on flag.
        /// </summary>
        /// <value>true if the class is manipulated so that Data Safety is ensured; otherwise, false.</value>
        [Order(382)]
        public bool DataManipulationSafety
        {
            get;
            set;
        }
    }

    public class RemRecipeMemberDefinition
    {
        [Order(388)]
        public string VariableFullName
        {
            get;
            set;
        }

        /// <summary>
        /// Typed object, so the default can be any boxed value or reference, and null is accepted;
        /// nothing here checks it against the variable's type.
        /// </summary>
        [Order(391)]
        public object DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Only stored here; none of these types sorts by it.
        /// </summary>
        [Order(394)]
        public int SortIndex
        {
            get;
            set;
        }

        [Order(397)]
        public string LocalizableText
        {
            get;
            set;
        }

        [Order(400)]
        public string Comment
        {
            get;
            set;
        }
    }
}
