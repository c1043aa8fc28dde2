/*
 * Maps where clauses on recipe columns into a RecipeSqlFilter holding single user, machine and
 * variable names plus a time range. Names that no clause sets stay null, and unset times stay
 * DateTime.MinValue.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.Filter
{
    /// <summary>
    /// Create a <see cref="RaldeRen.RemoteService.RemSQLRecipeFilter"/>
    /// </summary>
    public class RecipeFilterCreator : FilterObjectFactory<RecipeColumns, RecipeFilterCreator.RecipeSqlFilter>
    {
        public class RecipeSqlFilter
        {
            public string UserName { get; set; }

            public string MachineName { get; set; }

            public string VariableName { get; set; }

            public DateTime MinTime { get; set; }

            public DateTime MaxTime { get; set; }
        }

        /// <summary>
        /// Each call assigns, so a later clause on the same column replaces the earlier value.
        /// </summary>
        protected override void OnSetFilterPropertyValue(RecipeColumns column, RemWhereClause whereClause, RecipeSqlFilter filter)
        {
            switch (column)
            {
                case RecipeColumns.User :
                    filter.UserName = whereClause.ToSingleParameter<string>();
                    break;

                case RecipeColumns.Machine :
                    filter.MachineName = whereClause.ToSingleParameter<string>();
                    break;

                case RecipeColumns.VariableName:
                    filter.VariableName = whereClause.ToSingleParameter<string>();
                    break;

                case RecipeColumns.Timestamp:
                    // Only the bounds present in the clause are copied, and the other time keeps
                    // its value.
                    var timeRange = whereClause.ToLimitParameters<DateTime>();
                    if (timeRange.Min.HasValue)
                    {
                        filter.MinTime = timeRange.Min.Value;
                    }

                    if (timeRange.Max.HasValue)
                    {
                        filter.MaxTime = timeRange.Max.Value;
                    }

                    break;

                // Columns without a case throw NotSupportedException, and the message includes the
                // clause.
                default: throw new NotSupportedException($"Statement ist not supported! Column of clause:{whereClause}");
            }
        }
    }
}
