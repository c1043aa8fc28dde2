namespace RaldeRen.Runtime.VariableServer
{
   using System;
   using System.Threading.Tasks;
   using RaldeRen.RemoteService;

   /// <summary>
   /// An asynchronous driver operation.
   /// </summary>
   public interface IAsyncDriverOperation
   {
      /// <summary>
      /// Identifies one driver operation so its completion can be matched.
      /// </summary>
      Guid OperationId { get; }
   }

   /// <summary>
   /// Callback for value changes of a connected variable.
   /// </summary>
   public interface IValueChangeCallback
   {
      /// <summary>
      /// The previous value comes with the change so the receiver can compare old and new.
      /// </summary>
      Task OnValueChangedAsync( RemVariableValueChange variableValueChange, object previousValue );
   }

   /// <summary>
   /// Handler of a variable connection with a value change callback.
   /// </summary>
   public interface IValueChangeCallbackHandler
   {
      IVariableConnectionManager ConnectionManager { get; }

      /// <summary>
      /// Shows whether the connection is still held.
      /// </summary>
      bool IsValid { get; }

      uint VariableHandle { get; }

      string VariableName { get; }

      /// <summary>
      /// Releases the connection this handler holds.
      /// </summary>
      Task ReleaseConnectionAsync();
   }

   /// <summary>
   /// Typed handler of a variable connection with a value change callback.
   /// </summary>
   public interface IValueChangeCallbackHandler<T> : IValueChangeCallbackHandler
   {
      Task<T> GetValueAsync();

      /// <summary>
      /// The change sources tag the origin of the write.
      /// </summary>
      Task SetValueAsync( T state, RemChangeSources changeSources );
   }
}
