/*
 * Enumeration parameter bound to a variable and text group, with cache and unit-conversion
 * switches.
 */
namespace RaldeRen.Runtime
{
  public interface ILocalizableEnumerationParameter : IParameter
  {
    bool AvoidCache { get; set; }

    bool UseUnitConversion { get; set; }
    string VariableName { get; set; }

    string TextGroupFullName { get; set; }
  }
}
