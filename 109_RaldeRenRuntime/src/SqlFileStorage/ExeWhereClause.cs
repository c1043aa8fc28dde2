/*
 * Wraps an incoming where clause so its field is held as a TEnum member. The operator, negation
 * and logic operator are copied, a DateTime value is turned into a DateTimeOffset, and any other
 * value, null included, is kept as given.
 */
using System;
using RaldeRen.Runtime.Internals.Extensions;
using RaldeRen.RemoteService;


namespace RaldeRen.Runtime.SqlFileStorage
{
    public class ExeWhereClause<TEnum> : ExeClause<TEnum>, IWhereClause
    {
        public ExeWhereClause(IWhereClause whereClause)
        {
            ComparisonOperator = whereClause.ComparisonOperator;
            Not = whereClause.Not;
            FieldName = whereClause.FieldName;
            LogicOperator = whereClause.LogicOperator;
            if (whereClause.Value is DateTime)
            {
                DateTime dt = (DateTime)whereClause.Value;
                Value = dt.ToDateTimeOffset();
            }
            else
            {
                Value = whereClause.Value;
            }


        }


        public RemComparison ComparisonOperator { get; }

        public string FieldName
        {
            get => Field.ToString();
            // Enum.Parse throws when the name is not a member of TEnum, so an unknown field name
            // fails here, inside the constructor.
            set => Field = (TEnum)Enum.Parse(typeof(TEnum), value);
        }

        public TEnum Field { get; private set; }

        public object Value { get; set; }

    }
}
