/*
 * Represents one row of the text table, identified by its text and a stored hash of that text; it
 * compares equal to another entry or to a plain string with the same text.
 */
using System;
using System.ComponentModel;

namespace RaldeRen.Runtime.SqlFileStorage.Entries
{
    public class TextTableEntry
    {
        public const String TableName = "TextTableEntries";


        public Int32? Id { get; set; }

        [DefaultValue(0)]
        public Int32 HashCode { get; set; }

        public string Text { get; set; }

        [DefaultValue(1)]
        public Int32 Reference { get; set; }

        public Boolean IsDirty { get; set; }

        public TextTableEntry()
        {
        }

        public TextTableEntry(string text)
        {
            this.Text = text;
            this.Reference = 1;
            // Of the two constructors only this one fills HashCode; an entry made with the other
            // keeps HashCode 0 and needs it assigned before Equals can match it.
            this.HashCode = this.GetHashCode();
        }

        #region Overrides of Object
        public override Boolean Equals(Object obj)
        {
            var entry = obj as TextTableEntry;
            if (entry == null)
            {
                if (!(obj is string str))
                {
                    return false;
                }

                // A string is wrapped in a new entry so it gets a computed HashCode.
                entry = new TextTableEntry(str);
            }

            if (this.HashCode == entry.HashCode && this.Text == entry.Text)
            {
                return true;
            }

            return false;
        }

        public override Int32 GetHashCode()
        {
            return this.Text.GetHashCode();
        }

        #endregion
    }
}
