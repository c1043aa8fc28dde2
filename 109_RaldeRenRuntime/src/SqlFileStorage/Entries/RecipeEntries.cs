/*
 * Adapts stored recipe rows to the recipe server interfaces: recipe info, current variable values,
 * value changes and notes. Values are kept as a type name plus a bitfield number, a string or
 * bytes, and converted to objects through the GetValue and SetValue extensions on IDBObject. A
 * value change holds its previous and new values as nested DBObject instances that share the
 * change's id and one value type name. Int64 tick timestamps are exposed as DateTimeOffset by
 * reading them as local time.
 */
using System;
using System.ComponentModel;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.Runtime.MultidimensionalArrays;
using RaldeRen.Runtime.RecipeServer;
using RaldeRen.Runtime.SqlFileStorage.Extensions;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    internal class DbRecipeInfoEntry : IRecipeInfo
    {
        public int Id { get; set; }

        public string ClassName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string LastSavedByUser { get; set; }

        public string LastSavedFromMachine { get; set; }

        public DateTimeOffset LastSaved { get; set; }
    }

    internal class DbRecipeValueEntry : IRecipeValue, IDBObject
    {
        public int Id { get; set; }

        public string VariableName { get; set; }

        Type IRecipeValue.DefinitionValueType => null;

        public string ValueTypeName { get; set; }

        public Object Value
        {
            get => this.GetValue();
            set => this.SetValue(value);
        }

        public RemRecipeMemberErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// Gets or sets the value ob type bitfield as Int64.
        /// </summary>
        [DefaultValue(null)]
        public Int64? BitfieldValue { get; set; }

        [DefaultValue(null)]
        public String StringValue { get; set; }

        public Byte[] Data { get; set; }

        #region Implementation of IDBObject

        public int GetId() { return Id; }

        #endregion
    }

    internal class DbRecipeValueChangeEntry : IRecipeChange
    {
        private DBObject previousValue;
        private DBObject newValue;

        public Int32 Id { get; set; }

        public Int64 Timestamp { get; set; }

        public String VariableName { get; set; }

        public String User { get; set; }

        public String Machine { get; set; }

        internal DBObject PreviousValue
        {
            get => this.previousValue;
            set
            {
                this.previousValue = value;
                // Linking the parent here lets the value read and write the change's ValueTypeName
                // and id; the assigned value must be non-null.
                this.previousValue.Parent = this;
            }
        }

        internal DBObject NewValue
        {
            get => this.newValue;
            set
            {
                this.newValue = value;
                this.newValue.Parent = this;
            }
        }

        [DefaultValue(null)]
        public String ValueTypeName { get; set; }


        public String Indices { get; set; }

        #region Implementation of IRecipeChange

        /// <summary>
        /// The stored ticks are taken as local time before conversion.
        /// </summary>
        DateTimeOffset IRecipeChange.Timestamp => new DateTime(this.Timestamp, DateTimeKind.Local).ToDateTimeOffset();

        Object IRecipeChange.PreviousValue => this.PreviousValue.GetValue();

        Object IRecipeChange.NewValue => this.NewValue.GetValue();

        /// <summary>
        /// Indices is kept as one string and parsed to an index array on each read.
        /// </summary>
        Int32[] IRecipeChange.Indices => this.Indices.IndicesFromString();

        #endregion

        internal class DBObject : IDBObject
        {
            internal DbRecipeValueChangeEntry Parent { get; set; }

            public String ValueTypeName
            {
                get => this.Parent.ValueTypeName;
                set
                {
                    // The first value to set a type name fixes it for both values of the change: a
                    // later "System.String" after "System.Int32" throws
                    // ArrayTypeMismatchException, while the same name is accepted. Parent must
                    // already be set, so assign the object to PreviousValue or NewValue first.
                    if (!String.IsNullOrEmpty(this.Parent.ValueTypeName))
                    {
                        if (this.Parent.ValueTypeName != value)
                            throw new ArrayTypeMismatchException();
                    }
                    else
                        this.Parent.ValueTypeName = value;
                }
            }

            [DefaultValue(null)]
            public Int64? BitfieldValue { get; set; }

            [DefaultValue(null)]
            public String StringValue { get; set; }

            public Byte[] Data { get; set; }

            #region Implementation of IDBObject

            /// <summary>
            /// Both values of a change report the change's Id.
            /// </summary>
            public Int32 GetId() => this.Parent.Id;

            #endregion
        }
    }

    internal class DbRecipeNoteEntry : IRecipeNote
    {
        public Int32? Id { get; set; }

        public Int64 Timestamp { get; set; }

        #region Implementation of IRecipeNote

        /// <summary>
        /// Ticks are read as local time, as for value change timestamps.
        /// </summary>
        DateTimeOffset IRecipeNote.Timestamp => new DateTime(this.Timestamp, DateTimeKind.Local).ToDateTimeOffset();

        #endregion

        public String Text { get; set; }

        public String User { get; set; }

        public String Machine { get; set; }
    }
}
