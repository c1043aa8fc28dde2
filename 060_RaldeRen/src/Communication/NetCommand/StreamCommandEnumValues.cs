using RaldeRen.Communication.NetCommand.Commands;

namespace RaldeRen.Communication.NetCommand
{
    /// <summary>
    /// Maps the stream command values onto the caller's command type by boxing and unboxing. TCmd
    /// must be the exact enum type of those values, or type initialization throws.
    /// </summary>
    public static class StreamCommandEnumValues<TCmd>
    {
        /// <summary>
        /// Der Kommandowert für einen Read-Befehl
        /// </summary>
        public static readonly TCmd ReadAsync = (TCmd)(object)StreamCommandBase.ReadAsync;

        /// <summary>
        /// Der Kommandowert für einen Seek-Befehl
        /// </summary>
        public static readonly TCmd SeekAsync = (TCmd)(object)StreamCommandBase.SeekAsync;

        /// <summary>
        /// Der kommandowert für einen Close-Befehl
        /// </summary>
        public static readonly TCmd CloseAsync = (TCmd)(object)StreamCommandBase.CloseAsync;
        /// <summary>
        /// The command value announcing a change of length, position or status of a stream.
        /// </summary>
        public static readonly TCmd StreamChanged = (TCmd)(object)StreamCommandBase.StreamChanged;

        /// <summary>
        /// Der Kommandowert für einen Cancel-Befehl
        /// </summary>
        public static readonly TCmd CancelTask = (TCmd)(object)StreamCommandBase.CancelTask;

    }
}
