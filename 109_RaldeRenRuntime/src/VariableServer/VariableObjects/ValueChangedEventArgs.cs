namespace RaldeRen.Runtime.VariableServer.VariableObjects
{
    using System;

    using RaldeRen.RemoteService;

    /// <summary>
    /// Event Argument für die Weitergabe eines Variablenwert-Changes
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Wer hat den neuen Value geschrieben
        /// </summary>
        public Guid WrittenBy { get; set; }

        public RemChangeSources Source { get; set; }

        public ushort Quality { get; set; }

        public DateTime TimeStamp { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// Handles of the writers that caused the change.
        /// </summary>
        public uint[] WriterHandles { get; set; }
    }
}
