namespace RaldeRen.RemoteService
{
   using NetCommands;

   /// <summary>
   /// Contains remote project data item declaration property information data.
   /// </summary>
   public class RemProjectDataBasePropertyBase
   {
      /// <summary>
      /// Gets or sets the name of the remote object declaration property.
      /// </summary>
      [Order(101)]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the type name of the remote object declaration property.
      /// </summary>
      [Order(102)]
      public string TypeName { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether the given remote object declaration property is read-only or not.
      /// </summary>
      [Order(103)]
      public bool ReadOnly { get; set; }
   }
}
