using System;
using System.Threading.Tasks;
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.Communication.NetCommand;

namespace RaldeRen.Diagnostics.Communication;

/// <summary>
/// Access to both - the language independent and dependent - trace files
/// </summary>
public interface IDebugTraceViewer
{
    TraceFileData GetTraceData();

    event EventHandler<TraceFileChangedEventArgs> TraceFileChanged;
}

/// <summary>
/// Access to both - the language independent and dependent - trace files
/// </summary>
public interface IDebugTraceViewer2
{
    /// <summary>
    /// The newer viewer streams entries instead of returning one TraceFileData.
    /// </summary>
    Task<RemTraceHeaderInformation[]> GetTraceHeaderInformationAsync();

    Task<IDynamicReadOnlyStream<RemTraceEntry>> GetTraceDataAsync(RemOptions options);
}
