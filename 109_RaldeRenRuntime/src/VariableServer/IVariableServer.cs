/*
 * Declares the variable server that clients use. It maps variable names to handles and back, and
 * reads and writes values by handle or full name for a given RemClientInformation. It manages
 * change notification for each client through a registered handler, together with attach and
 * detach of handles. It also exposes variable addresses and unit-class lookup.
 */
namespace RaldeRen.Runtime.VariableServer
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.RemoteService;
   using RaldeRen.RuntimeManagement;

   /// <summary>
   /// IVariableServer interface defines all methods of the VariableServer.
   /// </summary>
   public interface IVariableServer
   {
      RemVariableInfo[] GetFullVariableInfos( string[] variableNames );

      RemVariableTypeInfo[] GetVariableTypeInfos( string[] variableNames );

      /// <summary>
      /// The params array allows calls such as GetVariableHandles("A", "B") as well as passing an
      /// array; GetVariableNames goes the other way, from handles to names.
      /// </summary>
      uint[] GetVariableHandles( params string[] variableNames );

      string[] GetVariableNames( uint[] variableHandles );

      /// <summary>
      /// Unlike the ReadAsync overloads, AttachAndReadAsync has no avoidCache flag.
      /// </summary>
      Task<RemReadVariableValuesResult> AttachAndReadAsync( RemClientInformation clientInfo, uint[] variableHandles, bool useSyncDriverFunction );

      Task<RemReadVariableValuesResult> ReadAsync( RemClientInformation clientInfo, uint[] variableHandles, bool avoidCache, bool useSyncDriverFunction );

      Task<RemReadVariableValuesResult> ReadAsync( RemClientInformation clientInfo, string[] variableFullNames, bool avoidCache, bool useSyncDriverFunction );

      Task<RemWriteVariableValuesResult> WriteAsync( RemClientInformation clientInfo, RemValueHandle[] valueHandles, bool useSyncDriverFunction );

      Task<RemWriteVariableValuesResult> WriteAsync( RemClientInformation clientInfo, RemValueWithFullName[] valueHandles, bool useSyncDriverFunction );

      /// <summary>
      /// Change notification is keyed by the client Guid. RegisterChangeHandlerAsync supplies the
      /// callback that receives RemVariableValueChange arrays, and AttachAsync and DetachAsync pass
      /// handles for that same client id.
      /// </summary>
      Task RegisterChangeHandlerAsync( Guid clientId, Action<RemVariableValueChange[]> registeredValuesChanged );

      Task UnregisterChangeHandlerAsync( Guid clientId );

      Task<RemAttachResult> AttachAsync( Guid clientId, uint[] variableHandles );

      Task<RemDetachResult> DetachAsync( Guid clientId, uint[] variableHandles );

      Task ChangeNamedActivationAsync( Guid clientId, string name, bool active );

      string[] GetVariableAddresses( uint[] variableHandles );

      string GetLocalizableVariableName( uint variableHandle );

      Task<bool[]> SetVariableAddressesAsync( RemClientInformation clientInfo, RemHandleWithAddress[] addresses );

      RemUnitClass GetDisplayUnitClass( string variableName );

      RemUnitClass GetProcessUnitClass( string variableName );

      int GetUnitClassId( string unitClassName );

      /// <summary>
      /// Unit lookup goes through an int id. GetUnitClassId turns a class name into an id;
      /// GetUnitClassSwitchInfo takes that id, and GetUnit takes it together with a switch value.
      /// </summary>
      RemUnitClassSwitchInfo GetUnitClassSwitchInfo( int unitClassId );

      RemUnit GetUnit( int unitClassId, int switchValue );

      bool IsExistingVariable( string variableName );
   }
}
