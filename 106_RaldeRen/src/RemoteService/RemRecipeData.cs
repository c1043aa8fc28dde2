/*
 * Plain data types for recipe operations: lock state and lock info, user notes and note changes,
 * per-member results and values, and the results of recipe actions. RemRecipeResultData is the
 * hub: an async action result holds one for the main recipe plus one per sub-recipe, and callback
 * data wraps one together with its source and action. The array properties here start as empty
 * arrays rather than null.
 */
using System;

using RaldeRen.NetCommands;

namespace RaldeRen.RemoteService
{
    public class RemRecipeLock
    {
        [Order(136)]
        public bool Locked
        {
            get;
            set;
        }

        [Order(139)]
        public string Owner
        {
            get;
            set;
        }
    }

    public class RemRecipeLockInfo
    {
        [Order(148)]
        public RemRecipeLockState State
        {
            get;
            set;
        }

        [Order(151)]
        public int Count
        {
            get;
            set;
        }
    }

    public class RemRecipeNote
    {
        [Order(158)]
        public string Text
        {
            get;
            set;
        }

        [Order(161)]
        public DateTimeOffset Timestamp
        {
            get;
            set;
        }

        [Order(164)]
        public string UserName
        {
            get;
            set;
        }

        [Order(167)]
        public string MachineName
        {
            get;
            set;
        }

        [Order(170)]
        public int ID
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs a note with the action applied to it and names its class and recipe, since
    /// RemRecipeNote itself carries no recipe reference.
    /// </summary>
    public class RemRecipeNotesChange
    {
        [Order(184)]
        public RemRecipeNote Note
        {
            get;
            set;
        }

        [Order(187)]
        public RemRecipeNotesChangeAction Action
        {
            get;
            set;
        }

        [Order(190)]
        public string Class
        {
            get;
            set;
        }

        [Order(193)]
        public string Recipe
        {
            get;
            set;
        }
    }

    public class RemRecipeActionAsyncResult
    {
        [Order(200)]
        public RemRecipeResultData Data
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty array, so a result with no sub-recipes can be enumerated without a
        /// null check unless a caller assigns null.
        /// </summary>
        [Order(203)]
        public RemRecipeResultData[] SubRecipesData
        {
            get;
            set;
        } = Array.Empty<RemRecipeResultData>();
    }

    public class RemRecipeMemberResult
    {
        [Order(101)]
        public string VariableName
        {
            get;
            set;
        }

        [Order(102)]
        public RemRecipeMemberErrorCode ErrorCode
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Outcome of one recipe action: class, recipe, file details, change flags for file and for
    /// Plc, an overall Error status and per-member results. The shift constant 20 leaves 2^20 =
    /// 1,048,576 values (0 to 1,048,575) below it, and a value of 3 shifted by it becomes
    /// 3,145,728.
    /// </summary>
    public class RemRecipeResultData
    {
        /// <summary>
        /// A recipe request id carries its ticket from this bit upward and the recipe class id in
        /// the bits below (used by the MDB project runtime, 110).
        /// </summary>
        public const int RecId_CookieShift = 20;

        [Order(217)]
        public string Class
        {
            get;
            set;
        }

        [Order(219)]
        public string Recipe
        {
            get;
            set;
        }

        [Order(221)]
        public RemRecipeInfoDetails Details
        {
            get;
            set;
        }

        [Order(223)]
        public bool HasChangesForFile
        {
            get;
            set;
        }

        [Order(225)]
        public bool HasChangesForPlc
        {
            get;
            set;
        }

        [Order(228)]
        public RemRecipeActionSuccess Error
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to an empty array like SubRecipesData; each entry pairs a variable name with
        /// its error code.
        /// </summary>
        [Order(231)]
        public RemRecipeMemberResult[] MemberResults
        {
            get;
            set;
        } = Array.Empty<RemRecipeMemberResult>();
    }

    /// <summary>
    /// Derives from EventArgs, so it can be raised through a standard EventHandler of this type.
    /// </summary>
    public class RemRecipeLockChangedEventArgs : EventArgs
    {
        [Order(237)]
        public string ClassName
        {
            get;
            set;
        }

        [Order(239)]
        public bool Locked
        {
            get;
            set;
        }

        [Order(241)]
        public string Owner
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Adds a value to the inherited VariableName and ErrorCode, so one object carries both the
    /// member's value and its status.
    /// </summary>
    public class RemRecipeValue : RemRecipeMemberResult
    {
        [Order(247)]
        public object Value
        {
            get;
            set;
        }
    }

    public class RemRecipeCallbackData
    {
        [Order(253)]
        public RemRecipeChangedSource Source
        {
            get;
            set;
        }

        [Order(256)]
        public RemRecipeChangedAction Action
        {
            get;
            set;
        }

        [Order(259)]
        public RemRecipeResultData Result
        {
            get;
            set;
        }
    }

}
