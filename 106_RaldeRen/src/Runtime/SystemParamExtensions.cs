/*
 * Looks up system parameters by name and reads Param1 and Param2 values from them.
 */
using System.Collections.Generic;
using System.Linq;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
  public static class SystemParamExtensions
  {
    public static IParameter GetAlarmParameter(this IEnumerable<IParameter> parameters,
      AttachedSystemParameterNames parameterId)
    {
      // Returns null for a null collection; an empty collection or no match also gives null
      // through SingleOrDefault.
      if (parameters == null)
      {
        return null;
      }

      var parameterName = parameterId.ToString();
      // More than one entry with the same name makes SingleOrDefault throw.
      return parameters.SingleOrDefault(item => item.Name == parameterName);
    }

    public static int ToParam2(this IParameter paramDef)
    {
      var definition = paramDef as IFixedValueParameter;
      // Only a boxed int is accepted: a long 7 or a string "7" gives 0, as do a missing parameter
      // and a null value.
      if ((definition == null) || (definition.Value == null) ||
          (definition.Value.GetType() != typeof(int)))
      {
        return 0;
      }

      return System.Convert.ToInt32(definition.Value);
    }

    public static string ToParam1(this IParameter param)
    {
      // Localizable text is checked before a fixed value, so a parameter implementing both
      // interfaces returns its LocalizableText.
      var definition = param as ILocalizableTextParameter;
      if (definition != null)
      {
        return definition.LocalizableText;
      }

      var definition1 = param as IFixedValueParameter;
      if ((definition1 != null) && (definition1.Value != null))
      {
        return definition1.Value.ToString();
      }

      return string.Empty;
    }
  }
}
