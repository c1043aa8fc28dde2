/*
 * Turns values into DbCommand parameters and returns placeholders that query text can use in place
 * of the values. AddParameter gives each element of an array its own parameter, each made by
 * CreateParameter, which numbers names from the command's current parameter count. ArrayToString
 * separately joins array elements with commas.
 */
namespace RaldeRen.Runtime.Database.QueryBuilder
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Common;
    using System.Linq;
    using System.Text;

    public static class QueryBuilderCommandExtensions
    {
        /// <summary>
        /// Joins elements with commas and no spaces, so {1, 2, 3} becomes "1,2,3"; an empty array
        /// gives an empty string.
        /// </summary>
        public static object ArrayToString(this Array array)
        {
            StringBuilder builder = new StringBuilder();
            bool isFirst = true;
            foreach (object element in array)
            {
                if (!isFirst)
                {
                    builder.Append(",");
                }
                else
                {
                    isFirst = false;
                }
                builder.Append(element);
            }
            return builder.ToString();
        }

        public static object AddParameter(this DbCommand command, string fieldName, object value)
        {
            Array array = value as Array;
            if (array != null)
            {
                // A one-element array collapses to a single placeholder; an empty array adds no
                // parameters and returns an empty SqlLiteral array.
                if (array.Length == 1)
                {
                    return command.CreateParameter(fieldName, array.GetValue(0));
                }
                Collection<SqlLiteral> values = new Collection<SqlLiteral>();
                foreach (object element in array)
                {
                    values.Add(command.CreateParameter(fieldName, element));
                }
                return values.ToArray<SqlLiteral>();
            }
            return command.CreateParameter(fieldName, value);
        }

        public static SqlLiteral CreateParameter(this DbCommand command, string fieldName, object value)
        {
            // Numbering from Count + 1 keeps names distinct while parameters are only added: with
            // two parameters already present, field "t.Name" becomes "@p3_t_Name", dots turned
            // into underscores.
            string parameterName = string.Format("@p{0}_{1}", command.Parameters.Count + 1, fieldName.Replace('.', '_'));
            DbParameter newParameter = command.CreateParameter();
            newParameter.ParameterName = parameterName;
            newParameter.Value = value;
            command.Parameters.Add(newParameter);
            return new SqlLiteral(parameterName);
        }
    }
}
