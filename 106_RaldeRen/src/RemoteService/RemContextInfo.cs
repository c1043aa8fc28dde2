namespace RaldeRen.RemoteService
{
   using NetCommands;
   using System;
   using Runtime;

   /// <summary>
   /// Name and address of a context offered by the server.
   /// </summary>
   public class RemContextInfo
   {
      /// <summary>
      /// Gets or sets the name of the context.
      /// </summary>
      [Order(238)]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="Uri"/> of the context.
      /// </summary>
      [Order(241)]
      public Uri Url { get; set; }
   }
}
