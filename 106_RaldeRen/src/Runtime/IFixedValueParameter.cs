/*
 * Parameter with a read-only fixed value and a settable type name.
 */
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime
{
  public interface IFixedValueParameter : IParameter
  {
    string TypeName { get; set; }

    object Value { get; }
  }
}
