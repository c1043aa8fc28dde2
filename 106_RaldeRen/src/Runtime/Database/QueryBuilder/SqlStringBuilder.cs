/*
 * A mutable SQL text buffer that wraps a StringBuilder and converts to and from string both ways.
 * The + operators append to the left operand in place and return that same instance, so a + b
 * changes a.
 */
using System.Text;

namespace RaldeRen.Runtime.Database.QueryBuilder
{
    public class SqlStringBuilder
    {
        public SqlStringBuilder()
        {
            this.Builder = new StringBuilder();
        }

        public SqlStringBuilder(string initialText)
        {
            this.Builder = new StringBuilder(initialText);
        }

        /// <summary>
        /// Removes only trailing copies of the given characters, stopping at the first other character;
        /// an empty builder is left as is.
        /// </summary>
        public SqlStringBuilder TrimEnd(params char[] trimChars)
        {
            // Walks backwards from the last character and removes one character at a time, so
            // removing at i leaves the lower indices valid. With trimChars ',' and ' ', "a, ,"
            // becomes "a".
            for (int i = Builder.Length - 1; i >= 0; i--)
            {
                if (System.Array.IndexOf(trimChars, Builder[i]) < 0)
                {
                    break;
                }
                Builder.Remove(i, 1);
            }

            return this;
        }

        public StringBuilder Builder { get; private set; }

        public static SqlStringBuilder operator +(SqlStringBuilder a, string b)
        {
            a.Builder.Append(b);
            return a;
        }

        public static SqlStringBuilder operator +(SqlStringBuilder a, SqlStringBuilder b)
        {
            a.Builder.Append(b.Builder.ToString());
            return a;
        }

        public static implicit operator string(SqlStringBuilder f)
        {
            return f.Builder.ToString();
        }

        public static implicit operator SqlStringBuilder(string f)
        {
            return new SqlStringBuilder(f);
        }
    }


}
