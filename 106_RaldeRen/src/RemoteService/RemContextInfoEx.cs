namespace RaldeRen.RemoteService
{
   using NetCommands;
   using System;
   using Runtime;

   /// <summary>
   /// Information about a context, with it's storaged timeranges on server.
   /// </summary>
   public class RemContextInfoEx : RemContextInfo
   {
      /// <summary>
      /// Gets or sets the oldest timestamp, for which <see cref="IContext"/> values are stored on server.
      /// </summary>
      [Order(247)]
      public DateTimeOffset TimestampFrom { get; set; }

      /// <summary>
      /// Gets or sets the youngest timestamp, for which <see cref="IContext"/> values are stored on server.
      /// </summary>
      [Order(250)]
      public DateTimeOffset TimestampTo { get; set; }
   }
}
