/*
 * Declares the base of all variable objects. It covers identity by full name and handle, the value
 * range, data types, links to the value object and the instance object, and diagnostic reading
 * with a change event.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using System;
   using RaldeRen.RemoteService;
   using RaldeRen.Runtime.Internals;
   using RaldeRen.RuntimeManagement.Diagnostics;

   /// <summary>
   /// Base interface of all variable objects.
   /// </summary>
   public interface IVariableObject
   {
      string FullName { get; }

      /// <summary>
      /// VariableHandle can be written through this interface, while FullName and the other
      /// properties can only be read.
      /// </summary>
      uint VariableHandle { get; set; }

      RemDynamicValue Maximum { get; }

      RemDynamicValue Minimum { get; }

      TypeCode DataType { get; }

      TypeCode OriginalDataType { get; }

      IVariableValueObject ValueInstance { get; }

      IVariableObjectInstance VariableInstance { get; }

      VariableAddressInfo AddressInfo { get; }

      RemVariableValue GetInitialValue();

      int[] GetFieldOffset();

      int[] GetFieldSize();

      DiagnosticReadableValue GetDiagnosticReadableValue();

      event EventHandler<DiagnosticChangeEventArgs> DiagnosticChange;

      bool IsArray { get; }

      void SetTracking( ProjectFileModel.VariableValueTrackingFilters trackFilter );
   }
}
