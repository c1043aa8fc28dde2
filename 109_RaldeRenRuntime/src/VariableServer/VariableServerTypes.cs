/*
 * Declares types shared across the variable server: an asynchronous event delegate, plus flag and
 * plain enums for control variable values, event sources, debug flags, error codes and trace
 * groups.
 */
namespace RaldeRen.Runtime.VariableServer
{
   using System;

   /// <summary>
   /// Handler for asynchronous events.
   /// </summary>
   public delegate void AsyncEventHandler( object sender, AsyncEventArgs e );

   /// <summary>
   /// Values of a control variable.
   /// </summary>
   [Flags]
   public enum ControlVariableValues
   {
      /// <summary>
      /// Each control value is a distinct bit, so a value of 10 means ReadValues plus Activated (2
      /// + 8).
      /// </summary>
      Disabled = 1,

      ReadValues = 2,

      WriteValues = 4,

      Activated = 8,

      EnableWrite = 16
   }

   internal enum EventSource
   {
      DataAccess,

      Drivers
   }

   /// <summary>
   /// Unlike the Flags enums in this file, this enum has no Flags attribute and starts at 0.
   /// </summary>
   public enum VariableConnectionManagerDebugFlags : uint
   {
      AddConnection = 0,

      Write = 1
   }

   /// <summary>
   /// Error codes of variable operations.
   /// </summary>
   public enum VariableErrorCode
   {
      Succeeded,

      SucceededWithError,

      InvalidHandle,

      BadType,

      BadRights,

      UnknownVariableName,

      InvalidVariableName,

      UnknownPath,

      Range,

      Clamp,

      NotFound,

      UnknownError
   }

   /// <summary>
   /// Flags for VariableServerTraceGroups.
   /// </summary>
   [Flags]
   public enum VariableServerTraceGroups : uint
   {
      /// <summary>
      /// Trace groups are single bits starting at 8, so Read plus Write is 8192 + 16384 = 24576.
      /// </summary>
      FunctionCalls = 8,

      ObjectGeneration = 16,

      Initialization = 32,

      ProjectConfiguration = 64,

      InitDriver = 256,

      CommunicationDriver = 512,

      LoadDriver = 1024,

      VariableActivation = 2048,

      FireChangeEvents = 4096,

      Read = 8192,

      Write = 16384,

      Diagnostics = 32768,

      CyclicRead = 65536,

      ClientValuesChange = 131072,

      VariableInfo = 262144
   }
}
