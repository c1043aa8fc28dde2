using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Event argument for the <see cref="ServerProjectDiagnostics.DriverItemStateChanged"/> event.
   /// </summary>
   public class DriverItemStateChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Creates a new instance of the <see cref="DriverItemStateChangedEventArgs"/> class.
      /// </summary>
      /// <param name="value">contains the value change source.</param>
      public DriverItemStateChangedEventArgs(DriverItemStateChangeSource value)
      {
         // The source is fixed at construction, while ChannelName is assigned afterwards and stays
         // null until set.
         ChangeSource = value;
      }

      /// <summary>
      /// Contains the channel name, whose driver item group has changed.
      /// </summary>
      public String ChannelName { get; set; }

      /// <summary>
      /// Contains the source of the driver item group change.
      /// </summary>
      public DriverItemStateChangeSource ChangeSource { get; private set; }
   }
}
