namespace RaldeRen.RemoteService
{
   using NetCommands;
   using Runtime;

   /// <summary>
   /// Base of query clauses; a clause combines with the others through LogicOperator and may be
   /// negated through Not.
   /// </summary>
   public abstract class RemClause : IClause
   {
      /// <summary>
      /// Gets or sets a value indicating whether a <see cref="RemLogicOperator"/> value, combining multiple <see cref="RemClause"/>s.
      /// </summary>
      /// <value>
      /// A <see cref="RemLogicOperator"/> value indicating, whether they are combined using an AND or an OR combination. If they are not combined explicitly, it is OR.
      /// </value>
      [Order(100)]
      public RemLogicOperator LogicOperator { get; set; }

      /// <summary>
      /// Gets a value whether the given remote clause items has a negative logic i.e. NOT operator.
      /// </summary>
      [Order(101)]
      public bool Not { get; set; }
   }
}
