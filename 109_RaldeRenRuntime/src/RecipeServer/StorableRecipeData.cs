/*
 * Holds a serializable snapshot of a recipe's info, values, notes and changes behind the
 * IStoredRecipeData interfaces. StorableRecipeData exposes concrete arrays and maps them to the
 * interface enumerables. The info, value and note classes take their data from a source object at
 * construction, while the change class forwards to the object it wraps.
 */
using System;
using System.Collections.Generic;
using RaldeRen.Runtime.Internals;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.RecipeServer
{
    [Serializable]
    internal class StorableRecipeData : IStoredRecipeData
    {
        public StorableRecipeData()
        {

        }

        /// <summary>
        /// Name is an explicit interface member, so it can be reached only through
        /// IStoredRecipeData.
        /// </summary>
        string IStoredRecipeData.Name { get; set; }
        public StorableRecipeInfo RecipeInfo { get; set; }
        IRecipeInfo IStoredRecipeData.RecipeInfo => RecipeInfo;
        IEnumerable<IRecipeValue> IStoredRecipeData.Values => Values;
        IEnumerable<IRecipeNote> IStoredRecipeData.Notes => Notes;
        IEnumerable<IRecipeChange> IStoredRecipeData.Changes => Changes;

        /// <summary>
        /// The arrays start empty rather than null, so the interface enumerables can be iterated
        /// before anything is assigned.
        /// </summary>
        public StorableRecipeValue[] Values { get; set; } = Array.Empty<StorableRecipeValue>();
        public StorableRecipeNote[] Notes { get; set; } = Array.Empty<StorableRecipeNote>();
        public StorableRecipeChange[] Changes { get; set; } = Array.Empty<StorableRecipeChange>();
    }

    [Serializable]
    internal class StorableRecipeInfo : IRecipeInfo, IBufferInfo
    {
        internal StorableRecipeInfo(RecipeData recipeData)
        {
            ClassName = recipeData.ClassName;
            Description = recipeData.Description;
            // Name is taken from the recipe data's LastFileName.
            Name = recipeData.LastFileName;
            LastSavedFromMachine = recipeData.LastSavedFromMachine;
            LastSavedByUser = recipeData.LastSavedByUser;
            LastSaved = recipeData.LastSaved;
            HasChangesForPLC = recipeData.HasChangesForPLC;
        }
        public string ClassName { get; }
        public string Name { get; }
        public string Description { get; }
        public string LastSavedByUser { get; }
        public string LastSavedFromMachine { get; }
        public DateTimeOffset LastSaved { get; }
        public bool HasChangesForPLC { get; }
        /// <summary>
        /// Always false, while HasChangesForPLC is copied from the source RecipeData.
        /// </summary>
        public bool HasChangesForFile => false;
    }

    [Serializable]
    internal class StorableRecipeValue : IRecipeValue
    {
        public StorableRecipeValue(IRecipeValue value)
        {
            DefinitionValueType = value.DefinitionValueType;
            // Array values go through DeepArrayClone; any other value keeps the same reference as
            // the source.
            Value = value.Value is Array a ? a.DeepArrayClone() : value.Value;
            VariableName = value.VariableName;
            ErrorCode = value.ErrorCode;
        }

        public string VariableName { get; }
        public Type DefinitionValueType { get; }
        public object Value { get; }
        public RemRecipeMemberErrorCode ErrorCode { get; }
    }

    [Serializable]
    internal class StorableRecipeChange : IRecipeChange
    {
        /// <summary>
        /// Each property reads from this wrapped change on every access, so nothing is captured at
        /// construction.
        /// </summary>
        private readonly IRecipeChange change;

        public StorableRecipeChange(IRecipeChange change)
        {
            this.change = change;
        }

        public DateTimeOffset Timestamp => change.Timestamp;
        public string VariableName => change.VariableName;
        public string User => change.User;
        public string Machine => change.Machine;
        public object PreviousValue => change.PreviousValue;
        public object NewValue => change.NewValue;
        public int[] Indices => change.Indices;
    }

    [Serializable]
    internal class StorableRecipeNote : IRecipeNote
    {
        /// <summary>
        /// All note fields are read once here, unlike StorableRecipeChange, which forwards to its
        /// source.
        /// </summary>
        public StorableRecipeNote(IRecipeNote note)
        {
            Id = note.Id;
            Machine = note.Machine;
            Text = note.Text;
            Timestamp = note.Timestamp;
            User = note.User;
        }

        public int? Id { get; }
        public DateTimeOffset Timestamp { get; }
        public string Text { get; }
        public string User { get; }
        public string Machine { get; }
    }
}
