/*
 * Maps recipe values and recipe change records to and from rows of a property table. Each class
 * fills a row in OnGetValues in a fixed column order and keeps a static name-to-setter table for
 * reading, whose index comments match that order. XmlRecipeValue parses cell text into the type
 * named by its ValueTypeName column and records the outcome in ErrorCode. It writes array elements
 * one at a time through ArrayExtensions using a flat index. XmlRecipeValueChange keeps change
 * history, with its array indices stored as text.
 */
namespace RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile
{
    using RaldeRen.Runtime.MultipleTableDocument.Internals;
    using RaldeRen.Runtime.MultipleTableDocument.XmlRecipeFile;
    using RaldeRen.Runtime.MultidimensionalArrays;
    using RaldeRen.Runtime.RecipeServer;
    using RaldeRen.RemoteService;
    using System;
    using System.Collections.Generic;
    using System.Data;

    internal class XmlRecipeValue : XmlPropertyTableBase<XmlRecipeValue>, IPropertyTable, IRecipeValue
    {
        private static Dictionary<string, Action<XmlRecipeValue, object>> setPropertyActions =
            new Dictionary<string, Action<XmlRecipeValue, object>>();

        /// <summary>
        /// ValueTypeName must be applied before Value: its setter throws once Value is set, and
        /// SetValue parses against the type of the value it created.
        /// </summary>
        static XmlRecipeValue()
        {
            // Index 0
            setPropertyActions.Add("VariableName", (rv, value) => rv.VariableName = (string)value);
            // Index 1
            setPropertyActions.Add("ValueTypeName", (rv, value) => rv.ValueTypeName = (string)value);
            // Index 2
            setPropertyActions.Add("Value", (rv, value) => rv.SetValue((string)value));
        }

        public XmlRecipeValue() { }

        /// <summary>
        /// Copies a recipe value for writing; ErrorCode is taken over as it is.
        /// </summary>
        internal XmlRecipeValue(IRecipeValue value)
        {
            this.DefinitionValueType=value.DefinitionValueType;
            this.Value = value.Value;
            this.VariableName=value.VariableName;
            this.ErrorCode=value.ErrorCode;
        }

        public string VariableName { get; set; }
        public Type DefinitionValueType { get; set; }

        public object Value { get; set; }

        public RemRecipeMemberErrorCode ErrorCode { get; private set; }
        internal string ValueTypeName
        {
            get
            {
                // With no value, the declared type's name is used; otherwise the name comes from
                // GetValueTypeString on the current value.
                return Value == null ? DefinitionValueType.Name : this.Value.GetValueTypeString();
            }
            // Sets Value to what InitializeValue returns for the name; that value's runtime type
            // then guides SetValue.
            set
            {
                Shared.Guard.ThrowIfStringIsNullOrWhitspace("ValueTypeName", value);
                if (Value != null)
                {
                    throw new InvalidOperationException("Value type must be set before Value");
                }
                this.Value = value.InitializeValue();
            }
        }
        protected override Dictionary<string, Action<XmlRecipeValue, object>> SetPropertyActions => setPropertyActions;

        /// <summary>
        /// Writes the name, the type name, then the value. An array is laid out one dimension at a
        /// time: each dimension's indices are walked while earlier ones stay at their upper bound,
        /// so a [0..2, 0..3] array adds 3 + 4 = 7 values, not 12. Entries not yet walked keep what
        /// GetInitializedIndexArray set.
        /// </summary>
        protected override void OnGetValues(IList<object> values)
        {
            values.Add(this.VariableName);
            values.Add(this.ValueTypeName);
            if (!(Value is Array array))
            {
                values.Add(Value);
                return;
            }
            var indexArray = array.GetInitializedIndexArray();
            for (int dim = 0; dim < array.Rank; dim++)
            {
                for (int i = array.GetLowerBound(dim); i <= array.GetUpperBound(dim); i++)
                {
                    indexArray[dim] = i;
                    values.Add(array.GetValue(indexArray));
                }
            }
        }

        /// <summary>
        /// index is the flat position within an array value, in the layout OnGetValues uses. With
        /// no type yet (Value null), the raw string is kept; otherwise the text is parsed into that
        /// type.
        /// </summary>
        private void SetValue(string value, int index=0)
        {
            if (this.Value != null)
            {
                // A null text for a typed member sets ErrorCode to NoMember and clears Value.
                if (value == null)
                {
                    this.ErrorCode = RemRecipeMemberErrorCode.NoMember;
                    Value = null;
                    return;
                }
                Type valueType = this.Value.GetType();
                object parsedValue;
                if (valueType.IsArray && value.GetType().IsArray == false)
                {
                    var elementType = valueType.GetElementType();
                    // Array case: the text is parsed into the element type and stored at index. On
                    // failure the array is kept and only ErrorCode changes.
                    if (Internals.Data.TryParse(value, elementType, out parsedValue) == false || this.Value.TrySetValueWithIndex(parsedValue,index) == false)
                    {
                        this.ErrorCode = RemRecipeMemberErrorCode.DatatypeConversionError;
                        return;
                    }
                    this.ErrorCode = RemRecipeMemberErrorCode.Succeeded;
                    return;
                }
                else if (!Internals.Data.TryParse(value, valueType, out parsedValue))
                {
                    // Scalar case: text that does not parse clears Value.
                    Value = null;
                    this.ErrorCode = RemRecipeMemberErrorCode.DatatypeConversionError;
                    return;
                }
                Value = parsedValue;
            }
            else
            {
                this.Value = value;
            }
            this.ErrorCode = RemRecipeMemberErrorCode.Succeeded;
        }

        protected override bool OnSetPropertyByIndex(int originalIdx, int idx, object value)
        {
            // The incoming index is raised by one before it is used as the flat array position.
            // The result is true whatever the outcome; ErrorCode holds the outcome.
            idx = idx + 1;
            SetValue((string)value, idx);
            return true;
        }
    }

    internal static class ArrayExtensions
    {
        /// <summary>
        /// Uses the same flat layout as OnGetValues: idx is checked against each dimension's length
        /// in turn, and each dimension it passes has its entry set to that dimension's last index.
        /// Example for a [0..2, 0..3] array and idx 4: dimension 0 has 3 elements, so idx becomes 1
        /// and entry 0 is set to 2; dimension 1 has 4 elements, so position [2, 1] is set. Returns
        /// false when arrayValue is not an array or idx reaches the sum of the lengths.
        /// </summary>
        internal static bool TrySetValueWithIndex(this object arrayValue, object value, int idx)
        {
            if (!(arrayValue is Array array)) return false;
            var elements = array.GetInitializedIndexArray();
            for (int row = 0; row < array.Rank; row++)
            {
                var upperBound = array.GetLowerBound(row);
                var lowerBound = array.GetUpperBound(row);
                var rowElements = lowerBound - upperBound + 1;
                if (idx < rowElements)
                {
                    elements[row] = idx + upperBound;
                    array.SetValue(value, elements);
                    return true;
                }
                else
                {
                    idx = idx - rowElements;
                    elements[row] = lowerBound;
                }
            }

            return false;
        }
    }

    internal class XmlRecipeValueChange : XmlPropertyTableBase<XmlRecipeValueChange>, RaldeRen.Runtime.RecipeServer.IRecipeChange
    {
        private static Dictionary<string, Action<XmlRecipeValueChange, object>> setPropertyActions =
            new Dictionary<string, Action<XmlRecipeValueChange, object>>();

        static XmlRecipeValueChange()
        {
            // Index 0
            setPropertyActions.Add("Timestamp", (rvc, value) => rvc.Timestamp = DateTimeOffset.Parse(value as string, null, System.Globalization.DateTimeStyles.RoundtripKind));
            // Index 1
            setPropertyActions.Add("VariableName", (rvc, value) => rvc.VariableName = (string)value);
            // Index 2
            setPropertyActions.Add("User", (rvc, value) => rvc.User = (string)value);
            // Index 3
            setPropertyActions.Add("Machine", (rvc, value) => rvc.Machine = (string)value);
            // Index 4
            setPropertyActions.Add("ArrayIndex", (rvc, value) => rvc.ArrayIndex = (string)value);
            // Index 5
            setPropertyActions.Add("PreviousValue", (rvc, value) => rvc.PreviousValue = value);
            // Index 6
            setPropertyActions.Add("NewValue", (rvc, value) => rvc.NewValue = value);
        }

        public XmlRecipeValueChange() { }

        internal XmlRecipeValueChange(RaldeRen.Runtime.RecipeServer.IRecipeChange change)
        {
            VariableName = change.VariableName;
            Timestamp = change.Timestamp;
            Machine = change.Machine;
            User = change.User;
            NewValue = change.NewValue;
            PreviousValue = change.PreviousValue;
            // Indices are stored as a string in ArrayIndex and turned back into numbers by the
            // Indices property.
            ArrayIndex = change.Indices.IndexesToString();
        }

        public DateTimeOffset Timestamp { get; set; }
        public string VariableName { get; set; }
        public string User { get; set; }
        public string Machine { get; set; }
        internal string ArrayIndex { get; set; }
        public object PreviousValue { get; set; }
        public object NewValue { get; set; }

        public int[] Indices => this.ArrayIndex.IndicesFromString();

        protected override Dictionary<string, Action<XmlRecipeValueChange, object>> SetPropertyActions => XmlRecipeValueChange.setPropertyActions;

        /// <summary>
        /// The column order must match the index comments in setPropertyActions.
        /// </summary>
        protected override void OnGetValues(IList<object> values)
        {
            values.Add(this.Timestamp);
            values.Add(this.VariableName);
            values.Add(this.User);
            values.Add(this.Machine);
            values.Add(this.ArrayIndex);
            values.Add(this.PreviousValue);
            values.Add(this.NewValue);
        }

        protected override bool OnSetPropertyByIndex(int originalIdx, int idx, object value)
        {
            throw new NotImplementedException();
        }
    }
}
