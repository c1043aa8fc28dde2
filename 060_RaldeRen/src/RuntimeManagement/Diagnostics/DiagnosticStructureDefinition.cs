using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains the definition of a structure.
   /// </summary>
   public class DiagnosticStructureDefinition
   {
      /// <summary>
      /// Contains a list of all structure elements.
      /// </summary>
      public String[] Members { get; set; }

      /// <summary>
      /// Contains the name of the structure.
      /// </summary>
      public String Name { get; set; }
   }
}
