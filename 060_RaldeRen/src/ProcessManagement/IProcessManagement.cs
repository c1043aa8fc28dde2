/*
 * Contracts for managing an external process: start it, shut it down with or without a timeout,
 * and check its status with an optional restart, each returning a ProcessStatus. Managers are
 * comparable to one another. IProcessManager2 adds an exit callback, an autostart flag, a
 * directory change, and start and shutdown that can be cancelled.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace RaldeRen.ProcessManagement;

public interface IProcessManager : IComparable<IProcessManager>
{
    string Name { get; }
    Process Process { get; }
    string AssemblyDirectory { get; }

    bool IsNetCoreProcess { get; }

    bool IsAssemblyExisting { get; }

    string[] Arguments { get; }

    Task<ProcessStatus> ShutdownAsync(TimeSpan timeout);
    Task<ProcessStatus> ShutdownAsync();
    Task<ProcessStatus> StartAsync();
    Task<ProcessStatus> CheckStatusAsync(bool restart);

    event EventHandler<StatusChangedEventArgs> StatusChanged;
}

public interface IProcessManager2 : IProcessManager
{
    Action<int> ProcessHasExit { get; set; }

    bool IsFromAutoStart { get; set; }

    void SetAssemblyDirectory(string newDirectory);

    Task<ProcessStatus> StartAsync(CancellationToken ct);
    Task<ProcessStatus> ShutdownAsync(CancellationToken ct);
}
