namespace RaldeRen.RemoteService
{
   using NetCommands;
   using System;
   using Runtime;

   /// <summary>
   /// Event data raised when no event arrives from a server within the timeout interval, including
   /// the status that server last reported.
   /// </summary>
   public class RemWatchdogTimeoutEventArgs : EventArgs
   {
      /// <summary>
      /// Gets or sets a value reporting which server timed out.
      /// </summary>
      [Order(297)]
      public string ServerName { get; set; }

      /// <summary>
      /// Gets or sets the point in time where the last received event was generated.
      /// </summary>
      [Order(299)]
      public DateTime LastEventTime { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="TimeSpan"/> of the timeout interval.
      /// </summary>
      [Order(301)]
      public TimeSpan TimeoutInterval { get; set; }

      /// <summary>
      /// Gets or sets the <see cref="RemServerStatus"/> the server given by <see cref="RemWatchdogTimeoutEventArgs.ServerName"/> had the last time an event was received for it.
      /// </summary>
      [Order(303)]
      public RemServerStatus LastStatus { get; set; }
   }
}
