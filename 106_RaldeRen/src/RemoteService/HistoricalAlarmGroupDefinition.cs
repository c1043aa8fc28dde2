namespace RaldeRen.RemoteService
{
   using Runtime;

   /// <summary>
   /// Defines a <see cref="IHistoricalAlarmGroup"/>.
   /// </summary>
   public abstract class HistoricalAlarmGroupDefinition
   {
      /// <summary>
      /// Gets or sets the full name key of the <see cref="IHistoricalAlarmGroup"/> to create.
      /// </summary>
      public string FullName { get; set; }

      /// <summary>
      /// Gets or sets the name of the <see cref="IHistoricalAlarmGroup"/> to use,
      ///  if <see cref="IHistoricalAlarmGroupDefinitionService"/> has not given proper message texts.
      /// </summary>
      public string LocalizedName { get; set; }
   }
}
