using System;
using System.Linq;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.ClauseBuilder.Extensions;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter.Extensions
{
    /// <summary>
    /// Provides extension methods for the conversion of a filter object into a where clause.
    /// </summary>
    public static class FilterToClauseExtensions
    {
        /// <summary>
        /// Adds a time limit to the where clause based on min and max time
        /// if neither min or max time are set then the method returns the existing where clause unmodified.
        /// </summary>
        /// <typeparam name="TEnum">Enum of the column names of a where clause</typeparam>
        /// <param name="clauseBuilder">The base where clause buuilder to add to</param>
        /// <param name="column">The comlumne to which the clauses refer to</param>
        /// <param name="minTime">Optional minimum time for the cliause</param>
        /// <param name="maxTime">Optional maximum time for the cliause</param>
        /// <returns>The modified where clause</returns>
        public static ClauseBuilder<TEnum> AddTimeLimits<TEnum>(this ClauseBuilder<TEnum> clauseBuilder,TEnum column ,DateTime? minTime, DateTime? maxTime) where TEnum : IConvertible
        {
            // Two bounds both at DateTime.MinValue count as unset. Two nulls fall through but add
            // nothing either, while a single bound at MinValue still adds its clause.
            if(minTime == maxTime && minTime == DateTime.MinValue)
            {
                return clauseBuilder;
            }
            if (minTime != null)
            {
                // The clause is appended to the shared list in place, so the returned builder is
                // not needed. A DateTime? with a value boxes as a DateTime and renders quoted.
                clauseBuilder.And(column).GreaterOrEquals(minTime);
            }
            if (maxTime != null)
            {
                clauseBuilder.And(column).LessOrEquals(maxTime);
            }

            return clauseBuilder;
        }

        /// <summary>
        /// Adds a value limit to the where clause based on min and max value
        /// if neither min or max time are set then the method returns the existing where clause unmodified.
        /// </summary>
        /// <typeparam name="TEnum">Enum of the column names of a where clause</typeparam>
        /// <param name="clauseBuilder">The base where clause buuilder to add to</param>
        /// <param name="column">The comlumne to which the clauses refer to</param>
        /// <param name="minValue">Optional minimum value for the cliause</param>
        /// <param name="maxValue">Optional maximum time for the cliause</param>
        /// <returns>The modified where clause</returns>
        public static ClauseBuilder<TEnum> AddValueLimits<TEnum>(this ClauseBuilder<TEnum> clauseBuilder, TEnum column, double? minValue, double? maxValue) where TEnum : IConvertible
        {
            // Two bounds both at 0 count as unset, so a range of exactly [0, 0] can't be
            // expressed. A single bound of 0 is still added.
            if (minValue == maxValue && minValue == 0)
            {
                return clauseBuilder;
            }
            if (minValue != null)
            {
                // The boxed double renders with invariant culture: 2.5 gives "2.5".
                clauseBuilder.And(column).GreaterOrEquals(minValue);
            }
            if (maxValue != null)
            {
                clauseBuilder.And(column).LessOrEquals(maxValue);
            }

            return clauseBuilder;
        }

        /// <summary>
        /// Converts teh where clause builder to an array for use by the remote services.
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="clauseBuilder"></param>
        /// <returns></returns>
        public static RemClause[] ToRemClauses<TEnum>(this ClauseBuilder<TEnum> clauseBuilder) where TEnum : IConvertible
        {
            // The array keeps the list order and is built once, so clauses appended to the builder
            // afterwards are not in it.
            return clauseBuilder.ContainingList.Select(clause => clause.ToRemClause()).ToArray();
        }
    }
}
