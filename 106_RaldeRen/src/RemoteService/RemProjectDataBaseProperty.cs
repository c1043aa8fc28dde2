namespace RaldeRen.RemoteService
{
   using NetCommands;

   /// <summary>
   /// Contains remote project data data base property information data.
   /// </summary>
   public class RemProjectDataBaseProperty : RemProjectDataBasePropertyBase
   {
      /// <summary>
      /// Gets or sets the property value of the given remote object declaration property.
      /// </summary>
      [Order(0)]
      public object Value { get; set; }
   }
}
