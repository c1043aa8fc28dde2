using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Event argument for the <see cref="IDiagnosticProvider.ValuesChangedEvents"/> event.
   /// </summary>
   public class DiagnosticValuesChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Contains the result of a value change.
      /// </summary>
      public DiagnosticValueChange[] Values { get; set; }
   }
}
