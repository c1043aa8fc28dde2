using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter.Extensions
{
    /// <summary>
    /// Provides extension methods for the conversion of a where clause into a filter object.
    /// </summary>
    public static class ClauseToFilterExtensions
    {
        /// <summary>
        /// Gets the value of a where clause as single parameter.
        /// </summary>
        /// <typeparam name="T">The type you expect from the clause</typeparam>
        /// <param name="whereClause">The clause to convert</param>
        /// <returns>Single parameter</returns>
        /// <exception cref="System.NotSupportedException">Throws a NoSupportedException when the comparison operator is not supported for single values.(At the moment only the 'Equals' comparison is supported)</exception>
        public static T ToSingleParameter<T>(this RemWhereClause whereClause)
        {
            // The cast unboxes, so T must match the stored type exactly. A boxed int read as long
            // throws InvalidCastException.
            if (whereClause.ComparisonOperator == RemComparison.Equals)
            {
                return (T) whereClause.Value;
            }
            throw CreateComparisionNotSupportedException(whereClause);
        }

        /// <summary>
        /// Gets the valie of a where clasue as array parameter.
        /// </summary>
        /// <typeparam name="T">The type you expect from the clause</typeparam>
        /// <param name="whereClause">The clause to convert</param>
        /// <returns>array parameter</returns>
        /// <exception cref="System.NotSupportedException">Throws a NoSupportedException when the comparison operator is not supported for arrays.(As the moment 'in' and 'equals' are supported for this type of clause)</exception>
        public static T[] ToArrayParameter<T>(this RemWhereClause whereClause)
        {           
            // With "as", a mismatched array type such as object[] read as int[] returns null
            // instead of throwing.
            if (whereClause.ComparisonOperator == RemComparison.In )
            {
                return whereClause.Value as T[];
            }
            if (whereClause.ComparisonOperator == RemComparison.Equals)
            {
                // A one-element In is stored as Equals by WhereClauseBuilder.In. That scalar is
                // wrapped back into a one-element array here.
                return new [] { (T)whereClause.Value };
            }
            throw CreateComparisionNotSupportedException(whereClause);
        }

        /// <summary>
        /// Checks if a where clause uses a array parameter.
        /// </summary>
        /// <param name="whereClause">the where clause to check</param>
        /// <returns>true if array parameter, flase otherwise</returns>
        public static bool IsArrayParameter(this RemWhereClause whereClause)
        {
            // Only In counts here. Equals counts as a single parameter, even though
            // ToArrayParameter accepts it as well.
            return whereClause.ComparisonOperator == RemComparison.In;
        }

        /// <summary>
        /// Checks if a where clause uses a single parameter.
        /// </summary>
        /// <param name="whereClause">the where clause to check</param>
        /// <returns>true if single parameter, flase otherwise</returns>
        public static bool IsSingleParameter(this RemWhereClause whereClause)
        {
            return whereClause.ComparisonOperator == RemComparison.Equals;
        }

        /// <summary>
        /// Converts a where clause into a LimitValue object containing the min and max values of the where clause.
        /// </summary>
        /// <typeparam name="T">The datatype of the expected limiting values</typeparam>
        /// <param name="whereClause">The where clause to convert</param>
        /// <returns>LimitValue containing the min and max values or throws a NotSupportedException.</returns>
        /// <exception cref="NotSupportedException">This method is not supported for the comparison operator 'NotIn' and 'NotBeetwen'</exception>
        public static LimitValue<T> ToLimitParameters<T>(this RemWhereClause whereClause) where T : struct
        {
            // A bound that the operator does not set stays null. Strict and inclusive bounds are
            // not told apart: LessThan 10 and LessOrEquals 10 both give Max = 10.
            var limitValues = new LimitValue<T>();
            if (whereClause.ComparisonOperator == RemComparison.Equals)
            {
                // Equals pins both bounds to the same value.
                limitValues.Min = limitValues.Max = (T) whereClause.Value;
            }
            else if (whereClause.ComparisonOperator == RemComparison.LessOrEquals || whereClause.ComparisonOperator == RemComparison.LessThan)
            {
                limitValues.Max = (T)whereClause.Value;
            }
            else if (whereClause.ComparisonOperator == RemComparison.GreaterOrEquals || whereClause.ComparisonOperator == RemComparison.GreaterThan)
            {
                limitValues.Min = (T)whereClause.Value;
            }
            else if (whereClause.ComparisonOperator == RemComparison.Between)
            {
                // Between values are stored as TVal[], so T must equal TVal for this cast to work.
                // Min and Max are taken in stored order, unsorted.
                var values = ((T[]) whereClause.Value);
                limitValues.Min = values[0];
                limitValues.Max = values[1];
            }
            else
            {
                // NotEquals, In, NotIn, Like, NotLike and NotBetween all end up here.
                throw CreateComparisionNotSupportedException(whereClause);
            }

            return limitValues;
        }

        private static NotSupportedException CreateComparisionNotSupportedException(RemWhereClause whereClause)
        {
            // The message includes the clause rendered as SQL.
            return new NotSupportedException($"Comparison operator of clause:'{SqlFormatter.ToSqlString(whereClause)}' ist not supported!");
        }

        /// <summary>
        /// Class containing min and max value extracted from a where clause.
        /// </summary>
        /// <typeparam name="T">Value type of min and max parameter</typeparam>
        public class LimitValue<T> where T:struct
        {
            /// <summary>
            /// The minimum value from a where clause
            /// </summary>
            public T? Min { get; set; }

            /// <summary>
            /// The maximum value from a where clause
            /// </summary>
            public T? Max { get; set; }

        }
    }
}
