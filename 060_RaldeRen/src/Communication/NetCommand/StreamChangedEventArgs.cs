/*
 * Carries one change notification for a remote stream; DynamicReadOnlyStreamProxy copies Length
 * and Status from it, and uses FaultText as the exception message on Faulted.
 */
using System;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Ereignisdaten bei Änderung eines Streams
    /// </summary>
    public class StreamChangedEventArgs : EventArgs
    {
        public long Position { get; set; }

        public long Length { get; set; }

        public bool RefreshLastRead { get; set; }

        public StreamOperationStatus Status { get; set; }

        public string FaultText { get; set; }
    }
}
