/*
 * Works on trees of where clauses in three ways: rewriting field names and values to storage
 * columns, splitting a filter into clauses about historical files and clauses about rows, and
 * evaluating clauses in memory. Composition clauses nest other clauses, and the walkers recurse
 * into them. Beyond MaxClauseDeeps levels, rewriting skips deeper clauses and evaluation yields
 * false. SplitFileFilterClauses moves FileName conditions into a file clause builder, copies the
 * rest as data clauses, and turns timestamp conditions into Start/End range checks on files. A
 * caller can thus pick candidate files first and then filter rows inside them. ExecuteClauses
 * combines results left to right by each clause's LogicOperator and Not flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using RaldeRen.CFInteroperability;
using RaldeRen.Runtime.ClauseBuilder;
using RaldeRen.Runtime.Database;
using RaldeRen.Runtime.Filter;
using RaldeRen.Runtime.StorageServer;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.SqlFileStorage
{
    public static class WhereClausExtensions
    {
        /// <summary>
        /// Holds the two halves of a split. The file builder and the data list are both created on
        /// first use.
        /// </summary>
        public class SplittedClauses
        {
            ClauseBuilder<HistoricalFileColumns> fileClauseBuilder;

            internal ClauseBuilder<HistoricalFileColumns> FileClauseBuilder
                 => fileClauseBuilder ?? (fileClauseBuilder = ClauseBuilder<HistoricalFileColumns>.Create());

            /// <summary>
            /// Reading this creates the builder if it does not exist yet.
            /// </summary>
            public IEnumerable<IClause> FileClauses => FileClauseBuilder?.ContainingList;

            Collection<IClause> dataClauses;

            public IEnumerable<IClause> DataClauses => dataClauses ?? Enumerable.Empty<IClause>();

            public void AddDataClause(Clause clause)
            {
                if (dataClauses == null)
                {
                    dataClauses = new Collection<IClause>();
                    // The first data clause gets LogicOperator First so the copied list starts a
                    // fresh expression, whatever operator it had in the original filter. For
                    // example, it may hold an And left over after a FileName clause in front of it
                    // was moved to the file side.
                    clause.LogicOperator = RemLogicOperator.First;
                }
                dataClauses.Add(clause);
            }
        }

        /// <summary>
        /// Levels 0 through 30 are processed. A composition nested deeper is skipped by
        /// ForeachWhereClause and evaluates to false in ExecuteClauses.
        /// </summary>
        private const int MaxClauseDeeps = 30;

        /// <summary>
        /// Depth-first walk that calls the action on each where clause in list order, descending
        /// into compositions. Clauses of any other kind are passed over.
        /// </summary>
        private static void ForeachWhereClause(IEnumerable<IClause> clauses, Action<IWhereClause> whereClauseAction, int deeps = 0)
        {
            if (deeps > MaxClauseDeeps)
                return;

            foreach (IClause clause in clauses)
            {
                if (clause is IWhereClause whereClause)
                    whereClauseAction(whereClause);
                else if (clause is ICompositionClause compositionClause)
                    ForeachWhereClause(compositionClause.Clauses, whereClauseAction, deeps + 1);
            }
        }

        /// <summary>
        /// Renames fields that parse as TEnum with formatFieldName. Returns the distinct names that
        /// did not parse, in first-seen order, before they are changed. A null sequence returns
        /// null rather than an empty array.
        /// </summary>
        public static string[] FormatQueryFieldNames<TEnum>(this IEnumerable<IClause> clauses, Func<TEnum, string> formatFieldName,
            Func<string, string> changeUnknownFieldName) where TEnum : struct
        {
            if (clauses == null)
                return null;

            var retValues = new List<string>();
            ForeachWhereClause(clauses, clause =>
            {
                TEnum col;
                if (!ParseHelper.EnumTryParse(clause.FieldName, out col))
                {
                    // Column name is not parsable. In this case the changeUnknownFieldName method should do something.
                    // 1. In the Drivers we have the problem that a complex variable need the variable name in special format e.g. "&TestData.Var1&"
                    if (!retValues.Contains(clause.FieldName)) 
                    {
                        // 2. Special things happens if one column occures more than one time in a where clause.
                        // e.g.: Varname <> '&Var1&' OR Varname <> '&Var2&' 
                        retValues.Add(clause.FieldName);
                    }
                    // This is for unknown column names that need special handling
                    if (changeUnknownFieldName != null)
                    {
                        clause.FieldName = changeUnknownFieldName(clause.FieldName);
                    }
                    return;
                }
                else if (formatFieldName != null)
                    clause.FieldName = formatFieldName(col);
            }, 0);
            return retValues.ToArray();
        }

        /// <summary>
        /// Replaces each where clause's Value with formatQueryValue(column, value). Executable
        /// clauses supply their typed Field. Other clauses need a FieldName that parses as TEnum,
        /// and those that don't keep their value.
        /// </summary>
        public static void FormatQueryValues<TEnum>(this IEnumerable<IClause> clauses, Func<TEnum, object, object> formatQueryValue) where TEnum : struct
        {
            if (clauses == null)
                return;

            ForeachWhereClause(clauses, clause =>
            {
                if (clause is ExeWhereClause<TEnum> executableWhereClause)
                    executableWhereClause.Value = formatQueryValue(executableWhereClause.Field, clause.Value);
                else
                    if (ParseHelper.EnumTryParse(clause.FieldName, out TEnum col))
                        clause.Value = formatQueryValue(col, clause.Value);
            }, 0);
        }

        public static void FormatTimestampQueryValue<TEnum>(this IEnumerable<IClause> whereStatements, Func<TEnum, bool> isTimestamColumn) where TEnum : struct
        {
            // A DateTime value on a timestamp column becomes its Ticks as a long, so the
            // comparison is done on ticks. Values of any other type, or on other columns, pass
            // through unchanged.
            FormatQueryValues<TEnum>(whereStatements, (col, val) => isTimestamColumn(col) && val is DateTime timestamp ? timestamp.Ticks : val);
        }

        /// <summary>
        /// Yields exactly one pair. Only top-level where clauses are inspected, so FileName or
        /// timestamp conditions inside a composition stay on the data side and add no file range
        /// check.
        /// </summary>
        public static IEnumerable<(IClause[] fileClauses, IClause[] dataClauses)> SplitFileFilterClauses(this IEnumerable<IClause> clauses, string timeStampFieldName, int deeps = 0)
        {
            var timestampClauses = new List<IWhereClause>();

            var fileColumnName = HistoricalFileColumns.FileName.ToString();

            var splitted = new SplittedClauses();

            foreach (var clause in clauses)
            {
                if (clause is IWhereClause whereClause)
                {
                    // A FileName condition only selects files, so it goes to the file side and not
                    // to the data side.
                    if (whereClause.FieldName == fileColumnName)
                        splitted.FileClauseBuilder.ContainingList.Add(RaldeRen.Runtime.ClauseBuilder.WhereClause.CopyFrom(whereClause));
                    else
                    {
                        // A timestamp clause is kept as a data clause as well. The file check only
                        // narrows which files can hold matching rows, and the rows themselves must
                        // still be filtered.
                        if (whereClause.FieldName == timeStampFieldName)
                            timestampClauses.Add(whereClause);

                        splitted.AddDataClause(RaldeRen.Runtime.ClauseBuilder.WhereClause.CopyFrom(whereClause));
                    }
                }
                else if (clause is ICompositionClause compositionClause)
                    splitted.AddDataClause(RaldeRen.Runtime.ClauseBuilder.CompositionClause.CopyFrom(compositionClause));
            }

            if (timestampClauses.Count > 0)
                timestampClauses.TimestampToStartEndClause(splitted.FileClauseBuilder);

            yield return (splitted.FileClauses.ToArray(), splitted.DataClauses.ToArray());
        }

        /// <summary>
        /// An Equals/Like or NotEquals/NotLike clause adds an in-file check and returns at once, so
        /// bounds collected so far and later clauses are dropped. Greater and less bounds are
        /// collected, with the last of each kind winning, and strict and inclusive bounds are
        /// treated alike. They are combined into one check at the end. For example, &gt;= 10:00 and
        /// &lt; 12:00 become one overlap check for 10:00 to 12:00.
        /// </summary>
        internal static void TimestampToStartEndClause(this IEnumerable<IWhereClause> whereClauses, ClauseBuilder<HistoricalFileColumns> clauseBuilder)
        {
            //Timestamp>=StartTime AND Timestamp<=EndTime AND Timestamp2>=StartTime AND Timestamp2<=EndTime OR Timestamp<StartTime AND Timestamp2>EndTime
            object startTime =null, endTime = null;
            foreach (var clause in whereClauses)
            {
                switch (clause.ComparisonOperator)
                {
                    case RemComparison.NotEquals:
                    case RemComparison.NotLike:
                        clauseBuilder.AddIsInFileCheck(clause.Value, true);
                        return;
                    case RemComparison.Equals:
                    case RemComparison.Like:
                        clauseBuilder.AddIsInFileCheck(clause.Value, false);
                        return;
                    case RemComparison.GreaterThan:
                    case RemComparison.GreaterOrEquals:
                        startTime = clause.Value;
                        break;
                    case RemComparison.LessThan:
                    case RemComparison.LessOrEquals:
                        endTime = clause.Value;
                        break;
                    case RemComparison.Between:
                        // Between expects an array whose elements 0 and 1 are the bounds. Each
                        // Between clause adds its own check right away.
                        var fromT = ((Array)clause.Value).GetValue(0);
                        var toT = ((Array)clause.Value).GetValue(1);
                        clauseBuilder.AddIntersectionCheck(fromT, toT, false);
                        break;
                    case RemComparison.NotBetween:
                        var from = ((Array)clause.Value).GetValue(0);
                        var to = ((Array)clause.Value).GetValue(1);
                        clauseBuilder.AddIntersectionCheck(from, to, true);
                        break;
                    // In and NotIn add no file restriction, so every file stays a candidate.
                    case RemComparison.In:
                    case RemComparison.NotIn:
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            if (startTime != null
                    || endTime != null)
            {
                // A missing bound is left open. For example, a lone >= 10:00 checks overlap with
                // 10:00 through DateTime.MaxValue.
                clauseBuilder.AddIntersectionCheck(startTime ?? DateTime.MinValue, endTime ?? DateTime.MaxValue, false);
            }
        }

        /// <summary>
        /// Converts DateTime and DateTimeOffset to UTC to match file Start/End. A DateTime of Kind
        /// Unspecified is treated as local by ToUniversalTime. Values of other types pass through
        /// unchanged.
        /// </summary>
        internal static object ToUtc(this object timestamp)
        {
            switch (timestamp)
            {
                case DateTime dateTime:
                    return dateTime.ToUniversalTime();
                case DateTimeOffset postion:
                    return postion.ToUniversalTime();
                default:
                    return timestamp;
            }
        }

        /// <summary>
        /// The three AND pairs joined by OR match a file whose start lies in the block, whose end
        /// lies in the block, or that spans the whole block. For example, block 10 to 12 matches
        /// file 11 to 13 by the first pair and file 9 to 13 by the third. negate is passed to the
        /// builder's And and is true for NotBetween.
        /// </summary>
        internal static void AddIntersectionCheck(this ClauseBuilder<HistoricalFileColumns> clauseBuilder, object blockStart, object blockEnd, bool negate)
        {
            blockStart = blockStart.ToUtc();
            blockEnd = blockEnd.ToUtc();


            clauseBuilder.And(negate, sub =>
                sub.Where(HistoricalFileColumns.Start).GreaterOrEquals(blockStart)
                      .And(HistoricalFileColumns.Start).LessOrEquals(blockEnd)
                      .Or(HistoricalFileColumns.End).GreaterOrEquals(blockStart)
                      .And(HistoricalFileColumns.End).LessOrEquals(blockEnd)
                      .Or(HistoricalFileColumns.Start).LessThan(blockStart)
                      .And(HistoricalFileColumns.End).GreaterThan(blockEnd));
        }

        /// <summary>
        /// Matches files whose range contains the timestamp, inclusive at both ends. For example, a
        /// file from 10:00 to 12:00 matches 12:00 but not 12:01.
        /// </summary>
        internal static void AddIsInFileCheck(this ClauseBuilder<HistoricalFileColumns> clauseBuilder, object timestamp, bool negate)
        {
            timestamp = timestamp.ToUtc();

            clauseBuilder.And(negate, sub =>
                  sub.Where(HistoricalFileColumns.Start).LessOrEquals(timestamp)
                        .And(HistoricalFileColumns.End).GreaterOrEquals(timestamp));
        }

        /// <summary>
        /// A field missing from dataSet throws InvalidExpressionException instead of counting as
        /// false.
        /// </summary>
        public static bool ExecuteClauses(this IEnumerable<IClause> clauses, IDictionary<string, object> dataSet)
        {
            return ExecuteClauses<IClause, IWhereClause>(clauses, (whereClause) =>
            {
                if (dataSet.ContainsKey(whereClause.FieldName))
                    return dataSet[whereClause.FieldName];
                throw new InvalidExpressionException("Field'" + whereClause.FieldName + "' is not valid on this dataset");
            });
        }

        public static bool ExecuteClauses<T>(this IEnumerable<ExeClause<T>> clauses, Func<ExeWhereClause<T>, object> getFieldFunc)
        {
            return ExecuteClauses(clauses, getFieldFunc, 0);
        }

        /// <summary>
        /// Clauses joined by And feed the current group, and an Or starts a new group, so a list
        /// reads as ORed AND-groups. For example, A(true) And B(false) Or C(true) gives itemRet
        /// false and orRet true, so the result is true. A null or empty list yields true, and
        /// nesting deeper than MaxClauseDeeps yields false.
        /// </summary>
        public static bool ExecuteClauses<TE, TW>(this IEnumerable<TE> clauses, Func<TW, object> getFieldFunc, int deeps = 0)
            where TE : IClause where TW : TE, IWhereClause
        {
            if (clauses == null)
                return true;

            if (deeps > MaxClauseDeeps)
                return false;

            var cs = clauses as TE[] ?? clauses.ToArray();

            bool itemRet = true;
            bool? orRet = null;

            foreach (var clause in cs)
            {
                bool clauseRet = true;

                if (clause is TW whereClause)
                    clauseRet = CompareValues(whereClause.ComparisonOperator, getFieldFunc(whereClause), whereClause.Value);
                else if (clause is ICompositionClause compositionClause)
                    clauseRet = ExecuteClauses<IClause, TW>(compositionClause.Clauses, getFieldFunc, deeps + 1);

                // Not is applied to this clause's own result before combining, so it negates a
                // whole composition as one unit.
                if (clause.Not)
                    clauseRet = !clauseRet;

                // First overwrites itemRet with this result.
                switch (clause.LogicOperator)
                {
                    case RemLogicOperator.First:
                        itemRet = clauseRet;
                        break;
                    case RemLogicOperator.And:
                        if (orRet.HasValue)
                            orRet = orRet.Value && clauseRet;
                        else
                            itemRet &= clauseRet;
                        break;
                    case RemLogicOperator.Or:
                        // Before a new group starts, the method returns true if the first group or
                        // the previous Or group already holds. Otherwise this clause begins the Or
                        // group.
                        if (itemRet) return true;
                        else if (orRet ?? false) return true;
                        else orRet = clauseRet;
                        break;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
            return itemRet || (orRet ?? false);
        }

        /// <summary>
        /// Enums are compared as their Int32 value, so clause values for enum fields must be ints.
        /// When DateTime and DateTimeOffset are mixed, the DateTimeOffset side is converted to a
        /// DateTime in the Kind of the DateTime side.
        /// </summary>
        internal static bool CompareValues(this RemComparison comparisonOperator, object currentValue, object clauseValue)
        {
            if (currentValue?.GetType().IsEnum == true)
                currentValue = Convert.ToInt32(currentValue);

            IComparable currentVal = currentValue as IComparable;
            Array array = clauseValue as Array;

            // Stays MinValue when no scalar comparison runs, for example when the clause value is
            // an array or the current value is null or not IComparable. In that case only
            // NotEquals and NotLike match.
            int comparison = Int32.MinValue;

            if (clauseValue is DateTime && currentValue is DateTimeOffset)
            {
                var helper = (DateTime)clauseValue;
                var value = (DateTimeOffset)currentValue;
                currentVal = helper.Kind == DateTimeKind.Utc ? value.UtcDateTime : value.LocalDateTime;
            }

            if (currentValue is DateTime && clauseValue is DateTimeOffset)
            {
                var helper = (DateTime)currentValue;
                var value = (DateTimeOffset)clauseValue;
                clauseValue = helper.Kind == DateTimeKind.Utc ? value.UtcDateTime : value.LocalDateTime;
            }

            if (array == null && currentVal != null)
                comparison = currentVal.CompareTo(clauseValue);

            bool retValue = false;
            switch (comparisonOperator)
            {
                case RemComparison.Equals:
                case RemComparison.Like:
                    retValue = comparison == 0;
                    break;
                case RemComparison.NotEquals:
                case RemComparison.NotLike:
                    retValue = comparison != 0;
                    break;
                case RemComparison.GreaterThan:
                    retValue = comparison == 1;
                    break;
                case RemComparison.GreaterOrEquals:
                    retValue = comparison == 0 || comparison == 1;
                    break;
                case RemComparison.LessThan:
                    retValue = comparison == -1;
                    break;
                case RemComparison.LessOrEquals:
                    retValue = comparison == 0 || comparison == -1;
                    break;
                case RemComparison.NotBetween:
                    if (array != null && array.Length == 2)
                    {
                        IComparable s = array.GetValue(0) as IComparable;
                        IComparable e = array.GetValue(1) as IComparable;
                        // Holds when the value is at or below the start or at or above the end,
                        // the complement of the exclusive Between below. For example, bounds 10
                        // and 20 give true for 10 and 20 and false for 15.
                        retValue = s.CompareTo(currentValue) >= 0 || !(e.CompareTo(currentValue) > 0);
                    }
                    break;
                case RemComparison.Between:
                    if (array != null && array.Length == 2)
                    {
                        IComparable s = array.GetValue(0) as IComparable;
                        IComparable e = array.GetValue(1) as IComparable;
                        retValue = s.CompareTo(currentValue) < 0 && e.CompareTo(currentValue) > 0;
                    }
                    break;
                case RemComparison.NotIn:
                    if (array != null)
                        retValue = !array.Contains(currentValue);
                    break;
                case RemComparison.In:
                    if (array != null)
                        retValue = array.Contains(currentValue);
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Matches by each item's Equals, so a boxed int 5 does not match a boxed long 5.
        /// </summary>
        static bool Contains(this Array arrayfilter, object value)
        {
            if (arrayfilter != null)
            {
                foreach (var item in arrayfilter)
                {
                    if (item.Equals(value))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lazy conversion to executable form. Existing executable compositions are reused, with
        /// their children converted in place. Other compositions are rebuilt with the same operator
        /// and Not flag, where clauses are wrapped, and clauses of any other kind are dropped.
        /// </summary>
        public static IEnumerable<ExeClause<T>> ToExecutableClauses<T>(this IEnumerable<IClause> clauses)
        {
            foreach(var clause in clauses)
            {
                if (clause is ExeCompositionClause<T> compositionExe)
                {
                    compositionExe.Clauses = ToExecutableClauses<T>(compositionExe.Clauses).ToArray();
                    yield return compositionExe;
                }
                else if (clause is ICompositionClause composition)
                    yield return new ExeCompositionClause<T>
                    {
                        LogicOperator = clause.LogicOperator,
                        Not = clause.Not,
                        Clauses = ToExecutableClauses<T>(composition.Clauses).ToArray()
                    };
                else if (clause is IWhereClause where)
                    yield return where.ToExecutable<T>();
            }
        }

        public static ExeWhereClause<TEnum> ToExecutable<TEnum>(this IWhereClause whereClause)
        {
            // An already executable clause is returned as it is; any other is wrapped in a new
            // ExeWhereClause built from it.
            return whereClause as ExeWhereClause<TEnum> ?? new ExeWhereClause<TEnum>(whereClause);
        }
    }

    public class ExeClause<TEnum> : IClause
    {
        public RemLogicOperator LogicOperator { get; set; }

        public bool Not { get; set; }
    }

    /// <summary>
    /// Exposes its typed children through ICompositionClause, so the generic walkers above can
    /// recurse into it.
    /// </summary>
    public class ExeCompositionClause<TEnum> : ExeClause<TEnum>, ICompositionClause
    {
        public ExeClause<TEnum>[] Clauses { get; set; }

        IEnumerable<IClause> ICompositionClause.Clauses => Clauses;
    }
}
