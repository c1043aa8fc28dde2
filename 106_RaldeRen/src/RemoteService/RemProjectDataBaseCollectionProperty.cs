namespace RaldeRen.RemoteService
{
   using NetCommands;

   /// <summary>
   /// Contains remote project data item range declaration property information data.
   /// </summary>
   public class RemProjectDataBaseCollectionProperty : RemProjectDataBasePropertyBase
   {
      /// <summary>
      /// Gets or sets the element type name of the given collection of project data base items.
      /// </summary>
      [Order(0)]
      public string ElementTypeName { get; set; }
   }
}
