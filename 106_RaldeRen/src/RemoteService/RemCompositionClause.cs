namespace RaldeRen.RemoteService
{
   using NetCommands;
   using Runtime;
   using System.Collections.Generic;

   /// <summary>
   /// Clause defintion for a runtime client storage query.
   /// </summary>
   public class RemCompositionClause : RemClause, ICompositionClause
   {
      /// <summary>
      /// Gets or sets the list of <see cref="RemClause"/>s to apply.
      /// </summary>
      [Order(100)]
      public RemClause[] Clauses {get;set;}

      /// <summary>
      /// Exposes the clause array through the interface as an enumerable of clauses without
      /// copying.
      /// </summary>
      IEnumerable<IClause> ICompositionClause.Clauses => this.Clauses;
   }
}
