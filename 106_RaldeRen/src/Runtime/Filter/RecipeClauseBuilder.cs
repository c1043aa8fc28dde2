/*
 * Builds remote clauses for recipe queries from optional user, machine and variable names plus a
 * time range.
 */
using System;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Filter.Extensions;
using RaldeRen.RemoteService;
using static RaldeRen.Runtime.ClauseBuilder.ClauseBuilder<RaldeRen.Runtime.Filter.RecipeColumns>;

namespace RaldeRen.Runtime.Filter
{
    public static class RecipeClauseBuilder
    {
        // Build filter clauses for the RecipeSqlDatasetProvider
        public static RemClause[] BuildClauses(string userName, string machineName, DateTime minTime, DateTime maxTime, string variableName = null)
        {
            // Wraps both times as nullable and forwards them, so both bounds reach AddTimeLimits
            // as values. A call with two DateTime arguments binds to this overload as the exact
            // match.
            return BuildClauses(userName, machineName, minTime, new DateTime?(maxTime), variableName);
        }

        // Build filter clauses for the RecipeSqlDatasetProvider
        public static RemClause[] BuildClauses(string userName, string machineName, DateTime? minTime, DateTime? maxTime, string variableName = null)
        {
            var clauseBuilder = Create();

            // Each null or empty string adds no condition; the names that are set are joined by
            // And.
            if (!string.IsNullOrEmpty(userName))
            {
                clauseBuilder = clauseBuilder.And(RecipeColumns.User).Equals(userName);
            }
            if (!string.IsNullOrEmpty(machineName))
            {
                clauseBuilder = clauseBuilder.And(RecipeColumns.Machine).Equals(machineName);
            }
            if (!string.IsNullOrEmpty(variableName))
            {
                clauseBuilder = clauseBuilder.And(RecipeColumns.VariableName).Equals(variableName);
            }

            // Null bounds are passed on unchanged.
            clauseBuilder.AddTimeLimits(RecipeColumns.Timestamp, minTime, maxTime);
            return clauseBuilder.ToRemClauses();
        }
    }
}
