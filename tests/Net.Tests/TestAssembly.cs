// The parts under test share process-wide state (DebugTrace, the Server Manager core, the local
// channel hub), so the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
