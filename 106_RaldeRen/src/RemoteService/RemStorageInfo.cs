namespace RaldeRen.RemoteService
{
   using NetCommands;
   using System;

   /// <summary>
   /// Wrapper for information of a storage.
   /// </summary>
   public class RemStorageInfo
   {
      /// <summary>
      /// Gets or sets the name of the context.
      /// </summary>
      [Order(257)]
      public string ContextName { get; set; }

      /// <summary>
      /// Gets or sets the oldest timestamp, for which <see cref="IContext"/> values are stored on server.
      /// </summary>
      [Order(260)]
      public DateTimeOffset TimestampFrom { get; set; }

      /// <summary>
      /// Gets or sets the youngest timestamp, for which <see cref="IContext"/> values are stored on server.
      /// </summary>
      [Order(263)]
      public DateTimeOffset TimestampTo { get; set; }
   }
}
