namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using System;

   /// <summary>
   /// Kind of a data item.
   /// </summary>
   [Flags]
   public enum DataItemType
   {
      /// <summary>
      /// Zero is the plain item; the other values are flag bits.
      /// </summary>
      Default = 0,

      Structure = 1,

      StructMember = 2
   }

   /// <summary>
   /// Cause of a diagnostic change.
   /// </summary>
   public enum DiagnosticChangeCause
   {
      /// <summary>
      /// Says why a diagnostic value changed.
      /// </summary>
      Activation,

      Deactivation,

      Process,

      Client,

      System,

      Application,

      Unit,

      Quality,

      Recipe
   }

   /// <summary>
   /// Direction of a variable communication.
   /// </summary>
   public enum VariableCommunicationDirection
   {
      /// <summary>
      /// Says whether a value was changed, read or written.
      /// </summary>
      Changed,

      Read,

      Written
   }
}
