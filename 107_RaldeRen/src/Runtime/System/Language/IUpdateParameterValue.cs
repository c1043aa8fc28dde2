/*
 * Internal text-parameter source: it attaches and detaches asynchronously, exposes its
 * RemParameterValue, raises ParameterChanged, and accepts timer-driven updates with a timestamp.
 */
using System;
using System.Threading.Tasks;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Language
{
  internal interface IUpdateParameterValue
  {
    Task<bool> DoAttachAsync();
    Task<bool> DoDetachAsync();
    event EventHandler<ParameterChangedEventArgs> ParameterChanged;
    RemParameterValue ParameterValue { get; }
    bool UpdateByTimer(DateTime timestamp);
  }
}
