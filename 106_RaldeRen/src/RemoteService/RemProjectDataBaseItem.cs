namespace RaldeRen.RemoteService
{
   using NetCommands;

   /// <summary>
   /// Contains remote declaration item information data.
   /// </summary>
   public class RemProjectDataBaseItem
   {
      /// <summary>
      /// Gets or sets a unique hierarchical runtime parameter key.
      /// </summary>
      /// <value>
      /// A unique key of the given runtime parameter.
      /// </value>
      [Order(309)]
      public string Key { get; set; }

      /// <summary>
      /// Gets or sets the name of the given remote project data base item.
      /// </summary>
      [Order(311)]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the type name of the given remote project data base item.
      /// </summary>
      [Order(313)]
      public string TypeName { get; set; }
   }
}
