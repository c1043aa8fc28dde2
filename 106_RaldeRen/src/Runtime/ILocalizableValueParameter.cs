/*
 * Parameter that refers to a localizable value through its ValueKey.
 */
namespace RaldeRen.Runtime
{
  public interface ILocalizableValueParameter : IParameter
  {
    string ValueKey { get; set; }
  }
}
