/*
 * Wraps a remote read-only stream whose length and status can change while it is being read. The
 * constructor subscribes to change notifications through the service client for this recipient and
 * stream id. Each notification updates Length and Status, re-raises StreamChanged and, on
 * Completed, Canceled or Faulted, settles Completion. Length and StreamChanged hide the base
 * members with new, so code that holds the base type sees the base versions.
 */
using System;
using System.Threading.Tasks;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Dynamischer Stream zur Übertragung von Daten
    /// </summary>
    public class DynamicReadOnlyStreamProxy<T>
    : ReadOnlyStreamProxy<T>,
    IDynamicReadOnlyStream<T>
    {        
        /// <summary>
        /// Datenübertragung abgeschlossen, TaskCompletionSource
        /// </summary>
        private readonly TaskCompletionSource<object> tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);        
        /// <summary>
        /// Datenübertragung abgeschlossen, Task
        /// </summary>
        public Task Completion => tcs.Task;

        /// <summary>
        /// Verbindungsstatus
        /// </summary>
        public StreamOperationStatus Status { get; private set; }

        /// <summary>
        /// Das Event bei Änderung eines Streams bspw. eine andere Länge oder an einem anderen Punkt
        /// </summary>
        public new event EventHandler<StreamChangedEventArgs> StreamChanged;

        ///<inheritdoc cref="IStreamBase.Length"/>
        public new long Length { get; private set; }

        /// <summary>
        /// Kept so Dispose can unsubscribe with the same recipient and stream id.
        /// </summary>
        private readonly IStreamNetCommandServiceClient streamNetCommandServiceClient;
        public DynamicReadOnlyStreamProxy(RemStreamInfo streamInfo, IStreamNetCommandServiceClient streamNetCommandServiceClient, ClientInfo recipient = null)
        : base(streamInfo, streamNetCommandServiceClient, recipient)
        {
            this.streamNetCommandServiceClient = streamNetCommandServiceClient;
            // Until the first notification arrives, the proxy reports Running and the length it
            // was given at creation.
            this.Status = StreamOperationStatus.Running;
            this.Length = streamInfo.Length;
            streamNetCommandServiceClient.AddStreamChangedEventHandler(this.Recipient, this.streamInfo.Id, OnStreamChanged);
        }
        private void OnStreamChanged(object sender, StreamChangedEventArgs e)
        {
            this.Length = e.Length;
            this.Status = e.Status;
            // Listeners run before Completion is settled, and they already see the new Length and
            // Status.
            StreamChanged?.Invoke(this, e);
            switch (e.Status)
            {
                case StreamOperationStatus.Completed:
                    // The Try methods settle Completion at most once; a terminal status that
                    // arrives later is ignored.
                    this.tcs.TrySetResult(null);
                    break;
                case StreamOperationStatus.Canceled:
                    tcs.TrySetCanceled();
                    break;
                case StreamOperationStatus.Faulted:
                    // Only the fault text crosses over, wrapped as the message of a plain
                    // Exception.
                    tcs.TrySetException(new Exception(e.FaultText));
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// This is an explicit interface implementation, so it runs only through an IDisposable
        /// reference, such as a using statement.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.streamNetCommandServiceClient.RemoveStreamChangedEventHandler(this.Recipient, streamInfo.Id, OnStreamChanged);
        }
    }
}
