/*
 * Declares a structured variable object built from member objects. Members are added as
 * IVariableValueObject values and visited as VariableMemberObject. The object produces driver read
 * and write members and lets a single member be selected by its address info.
 */
namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
   using System;
   using System.Text;
   using RaldeRen.Driver;
   using RaldeRen.Runtime.Internals;

   /// <summary>
   /// A variable object of a structured type.
   /// </summary>
   internal interface IStructureObject : IVariableValueObject
   {
      IReadMember[] CreateReadMembers();

      /// <summary>
      /// Write members are built from the whole value to write, passed as an Array, while read
      /// members need no input.
      /// </summary>
      IWriteMember[] CreateWriteMembers( Array valueToWrite );

      void UpdateObjectStruct( ushort quality, DateTime timestamp );

      bool OrderByOffset { get; }

      string StructureDefinitionName { get; }

      IVariableValueObject SelectSingleMember( VariableAddressInfo addressInfo );

      StringBuilder BuildStructuredName( StringBuilder builder );

      int[] GetFlatMembersHandles();

      void AddMembers( IVariableValueObject[] toArray );

      void ForEachMember( Action<VariableMemberObject> action );

      string BuildPlcAddress( string memberName );
   }
}
