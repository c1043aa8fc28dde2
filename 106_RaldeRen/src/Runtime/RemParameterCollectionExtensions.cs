/*
 * Sets the Param1 and Param2 system parameters in a RemParameter collection. Param1 is always
 * replaced: any existing entry is removed first, and a new one is added only for non-empty text.
 * Param2 is updated in place when a fixed-value entry already exists; otherwise a new fixed-value
 * entry is added.
 */
using System.Collections.Generic;
using RaldeRen.RemoteService;
using RaldeRen.Runtime.Parameter;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime
{
  public static class RemParameterCollectionExtensions
  {
    public static void SetLocalizableParam1(this ICollection<RemParameter> parameters, string parameter1)
    {
      // The lookup matches on the name "Param1" and uses SingleOrDefault, so two matching entries
      // throw InvalidOperationException.
      var param1 = SystemParamExtensions.GetAlarmParameter(parameters, AttachedSystemParameterNames.Param1) as RemParameter;

      if (param1 != null)
      {
        parameters.Remove(param1);
      }

      // Null or empty text leaves Param1 cleared, because the old entry was already removed.
      if (string.IsNullOrEmpty(parameter1))
      {
        return;
      }

      // Text starting with "@" becomes a localizable text parameter; "@Alarm.Text" is localizable,
      // while "Alarm" is a fixed value.
      if (parameter1.StartsWith("@"))
        param1 = new RemLocalizableTextParameter
        {
          Name = ParameterConstants.PARAM1,
          LocalizableText = parameter1
        };
      else
        param1 = new RemFixedValueParameter
        {
          Name = ParameterConstants.PARAM1,
          Value = parameter1
        };
      parameters.Add(param1);
    }

    public static void SetParam2(this ICollection<RemParameter> parameters, int parameter2)
    {
      var parameter = SystemParamExtensions.GetAlarmParameter(parameters, AttachedSystemParameterNames.Param2) as RemFixedValueParameter;
      if (parameter != null)
      {
        parameter.Value = parameter2;
        return;
      }

      var param2 = new RemFixedValueParameter
      {
        Value = parameter2,
        Name = ParameterConstants.PARAM2
      };
      parameters.Add(param2);
    }
  }
}
