using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Event argument for the <see cref="IServerProjectDiagnostics.GroupInfoChanged"/> event.
   /// </summary>
   public class DiagnosticGroupInfoChangedEventArgs : EventArgs
   {
      /// <summary>
      /// Contains the changed variable group infos.
      /// </summary>
      public DiagnosticGroupInfo[] GroupInfos { get; set; }
   }
}
