/*
 * Factory contract that tries to build a manager from stored process info or a live process, using
 * the lookup delegates it is given.
 */
using System;
using System.Diagnostics;

namespace RaldeRen.ProcessManagement;

public interface IProcessManagerFactory
{
    bool TryCreateFromProcessInfo(ProcessInfo processInfo, Func<uint, Process> getProcessById);
    bool TryCreateFromProcess(Process process, Func<uint, string> getCommandLine);
}

public interface IProcessManagerFactory2 : IProcessManagerFactory
{
    bool EqualsToProcessInfo(ProcessInfo runningProcess);
}
