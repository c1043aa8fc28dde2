namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains a value change for a given variable - usually its Cache.
   /// </summary>
   public class DiagnosticValueChange : DiagnosticReadableValue
   {
      /// <summary>
      /// Gets the change source info.
      /// </summary>
      /// <value>The change source info.</value>
      public string ChangeSourceInfo { get; set; }
   }
}
