namespace RaldeRen.RemoteService
{
   using NetCommands;

   /// <summary>
   /// Contains remote project data item declaration property information data.
   /// </summary>
   public class RemProjectDataBaseItemProperty : RemProjectDataBasePropertyBase
   {
      /// <summary>
      /// Gets or sets a unique hierarchical runtime parameter key of a given related object.
      /// </summary>
      /// <value>
      /// A unique key of the given runtime parameter to reference.
      /// </value>
      [Order(0)]
      public string HierarchicalKey { get; set; }
   }
}
