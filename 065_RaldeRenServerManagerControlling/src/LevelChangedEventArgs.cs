/*
 * Event data for a debug trace level change, carrying the new and the previous level; only this
 * library can construct it.
 */
using RaldeRen.Diagnostics;

namespace RaldeRen.ServerManager.Controlling
{
    public class LevelChangedEventArgs : EventArgs
    {
        internal LevelChangedEventArgs(DebugTraceLevel level, DebugTraceLevel previousLevel)
        {
            Level = level;
            PreviousLevel = previousLevel;
        }

        public DebugTraceLevel PreviousLevel { get; }
        public DebugTraceLevel Level { get; }
    }
}
