using System;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains the info that is provided by a certain communication driver.
   /// </summary>
   public class DiagnosticDriverInfo
   {
      /// <summary>
      /// Contains the description of the communication driver.
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// Contains the name of the communication driver, that provides this info object.
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      /// Contains the version of the communication driver.
      /// </summary>
      public string Version { get; set; }

      /// <summary>
      /// True, if driver supports write access to array elements.
      /// </summary>
      public bool WriteArrayElements { get; set; }

      /// <summary>
      /// True, if driver supports write access to structure elements.
      /// </summary>
      public bool WriteStructElements { get; set; }

      /// <summary>
      /// True, if driver supports write access to structure branches.
      /// </summary>
      public bool WriteStructBranches { get; set; }

      /// <summary>
      /// True, if driver supports write access to bits of integers.
      /// </summary>
      public bool WriteBits { get; set; }

      /// <summary>
      /// True, if driver supports read access to array elements.
      /// </summary>
      public bool ReadArrayElements { get; set; }

      /// <summary>
      /// True, if driver supports read access to structure elements.
      /// </summary>
      public bool ReadStructElements { get; set; }

      /// <summary>
      /// True, if driver supports read access to structure branches.
      /// </summary>
      public bool ReadStructBranches { get; set; }

      /// <summary>
      /// True, if driver supports internal communication from different threads.
      /// </summary>
      public bool SupportMultiThreading { get; set; }

      /// <summary>
      /// True, if driver supports structures in general.
      /// </summary>
      public bool SupportStructures { get; set; }
   }
}
