/*
 * Holds a spreadsheet-style column label and steps it forward in place, carrying into the prefix
 * once the last letter passes Z. Inc and Add change this instance and return it for chaining.
 */
namespace RaldeRen.TextImExport
{
    class ExcelColumnName
    {
        // Example A,B,...,Z,AA,AB...

        private string name = string.Empty;

        public static implicit operator ExcelColumnName(string name) { return new ExcelColumnName(name); }
        public static implicit operator ExcelColumnName(char name) { return new ExcelColumnName(name.ToString()); }

        public static implicit operator string(ExcelColumnName column) { return column.name; }

        public ExcelColumnName() { }
        public ExcelColumnName(string name){ this.name = name;  }

        /// <summary>
        /// Calls Inc count times, so a zero or negative count leaves the name unchanged.
        /// </summary>
        public ExcelColumnName Add(int count)
        {
            for (int i = 0; i < count; i++)
            {
                this.Inc();
            }
            return this;
        }

        public ExcelColumnName Inc()
        {
            if (string.IsNullOrEmpty(this.name))
            {
                this.name = "A";
            }
            else
            {
                var prefix = this.name.Substring(0, this.name.Length - 1);
                var postfix = this.name[this.name.Length - 1];

                // A carry happens when the last letter passes Z: for "AZ" the prefix "A" is
                // incremented recursively to "B" and "A" is appended, giving "BA". For "Z" the
                // empty prefix becomes "A", giving "AA".
                postfix = (char)(postfix + 1);
                if (postfix > 'Z')
                {
                    var newName = new ExcelColumnName(prefix);
                    this.name = (string)newName.Inc() + "A";
                }
                else {
                    this.name = prefix + postfix.ToString();
                }
            }

            return this;
        }

        public override string ToString() { return this.name; }

    }
}
