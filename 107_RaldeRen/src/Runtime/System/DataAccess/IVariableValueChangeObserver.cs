/*
 * Receiver of RemVariableValueChange updates for one named variable, with a settable attached
 * flag.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.DataAccess
{
  public interface IVariableValueChangeObserver
  {
    bool IsAttached { get; set; }
    string VariableFullName { get; }
    void Update(RemVariableValueChange valueChange);
  }
}
