namespace RaldeRen.RemoteService
{
   using NetCommands;
   using Runtime;
   using System;

   /// <summary>
   /// Clause defintion for a runtime client storage query.
   /// </summary>
   public class RemWhereClause : RemClause, IWhereClause
   {
      /// <summary>
      /// Gets or sets value which indicates which <see cref="RemComparison"/> is used between <see cref="FieldName"/> and <see cref="Value"/>.
      /// </summary>
      [Order(0)]
      public RemComparison ComparisonOperator { get; set; }

      /// <summary>
      /// Gets or sets the name of the field, a <see cref="RemWhereClause"/> should be applied to.
      /// </summary>
      [Order(1)]
      public string FieldName { get; set; }

      /// <summary>
      /// Gets or sets the value to apply the <see cref="RemWhereClause"/> to.
      /// </summary>
      [Order(2)]
      public object Value { get; set; }

      public override string ToString()
      {
         // Text form used for display; "NOT" appears only for negated clauses, and field name and
         // value are quoted.
         return String.Format("{0} where {1} '{2}' {3} '{4}'", this.LogicOperator, this.Not ? "NOT" : String.Empty, this.FieldName, this.ComparisonOperator, this.Value);
      }
   }
}
