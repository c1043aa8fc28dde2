/*
 * Declares server-side access to variables, either by name or by uint handle. A connection pairs a
 * variable with an IValueChangeCallback. Reads, writes and bit access come in name-based and
 * handle-based overloads. The AddConnection methods return uint values, the same type the
 * handle-based overloads take.
 */
namespace RaldeRen.Runtime.VariableServer
{
   using System.Collections.Generic;
   using System.Threading.Tasks;
   using RaldeRen.RemoteService;

   /// <summary>
   /// Manages server side connections to variables.
   /// </summary>
   public interface IVariableConnectionManager
   {
      /// <summary>
      /// Registers one callback reference against several variable names at once and returns a uint
      /// array.
      /// </summary>
      Task<uint[]> AddConnectionsAsync( string[] variableNames, IValueChangeCallback clientReference );

      Task<uint> AddConnectionAsync( string variableName, IValueChangeCallback clientReference );

      /// <summary>
      /// Release takes the callback reference as well as the variable, matching the pair that
      /// AddConnectionAsync was given.
      /// </summary>
      Task ReleaseConnectionAsync( string variableName, IValueChangeCallback clientReference );

      Task ReleaseConnectionAsync( uint variableHandle, IValueChangeCallback clientReference );

      /// <summary>
      /// avoidCache defaults to true, so a call that leaves it out asks for a value that bypasses
      /// the cache; pass false to allow a cached value.
      /// </summary>
      Task<VariableValue> GetVariableValueAsync( string variableName, bool avoidCache = true );

      Task<VariableValue> GetVariableValueAsync( uint variableHandle, bool avoidCache = true );

      Task<IEnumerable<VariableValue>> GetVariableValuesAsync( IEnumerable<string> variableFullNames, bool avoidCache = true );

      Task<IEnumerable<VariableValue>> GetVariableValuesAsync( IEnumerable<uint> variableHandle, bool avoidCache = true );

      Task<object> GetValueAsync( string variableFullName );

      Task<object> GetValueAsync( uint variableHandle );

      Task<long> GetStateAsync( string variableName );

      Task<long> GetStateAsync( uint variableHandle );

      Task SetValueAsync( string variableName, object value, RemChangeSources changeSources );

      Task SetValueAsync( uint variableHandle, object value, RemChangeSources changeSources );

      Task<RemWriteVariableValuesResult> SetVariableValuesAsync( IEnumerable<RemValueWithFullName> variableValue );

      Task<RemWriteVariableValuesResult> SetVariableValuesAsync( IEnumerable<RemValueHandle> variableValue );

      /// <summary>
      /// SetBitAsync exists only for a variable name, whereas GetBitAsync has both name and handle
      /// overloads.
      /// </summary>
      Task SetBitAsync( string variableName, int bitNumber, bool value, RemChangeSources changeSources );

      Task<bool> GetBitAsync( string variableName, int bitNumber );

      Task<bool> GetBitAsync( uint variableHandle, int bitNumber );
   }
}
