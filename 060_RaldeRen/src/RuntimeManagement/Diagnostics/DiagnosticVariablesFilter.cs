using System;
using System.Collections.Generic;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Defines a filter for ServerProject variables.
   /// This filter is provided by the <see cref="IDiagnosticProvider"/>.
   /// </summary>
   /// <seealso cref="IServerProjectDiagnostics"/>
   public class DiagnosticVariablesFilter
   {
      /// <summary>
      /// Creates a new instance of the <see cref="DiagnosticVariablesFilter"/> class.
      /// </summary>
      public DiagnosticVariablesFilter()
      {
         // The lists start empty and have private setters, so callers fill them with Add and never
         // replace them with null.
         ChannelNames = new List<String>();
         GroupNames = new List<String>();
         StructNames = new List<String>();
         Types = new List<TypeCode>();
         // System variables are left out unless a caller opts in.
         Internal = false;
      }

      /// <summary>
      /// Used internally to let the system variables appear in the filter results.
      /// </summary>
      public Boolean Internal { get; set; }

      /// <summary>
      /// If not null, the variable list contains only active or inactive variables.
      /// </summary>
      public Boolean? Active { get; set; }

      /// <summary>
      /// Contains all channel names, by which the variable must be diagnosable.
      /// </summary>
      public List<String> ChannelNames { get; private set; }

      /// <summary>
      /// Contains all group names, by which the variable must be diagnosable.
      /// </summary>
      public List<String> GroupNames { get; private set; }

      /// <summary>
      /// Contains all structure names, with which the variable must be compatible.
      /// </summary>
      public List<String> StructNames { get; private set; }

      /// <summary>
      /// Contains all types, with which the variable must be compatible.
      /// </summary>
      public List<TypeCode> Types { get; private set; }

      /// <summary>
      /// Contains a Filter for Variables.
      /// </summary>
      public string FilterString { get; set; }
   }
}
