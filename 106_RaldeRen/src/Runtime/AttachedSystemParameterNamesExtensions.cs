/*
 * Maps an AttachedSystemParameterNames value to a name: Text becomes "#Text#", and any other value
 * becomes its plain enum name.
 */
namespace RaldeRen.Runtime
{
  using Shared;

  public static class AttachedSystemParameterNamesExtensions
  {
    public static string ToName(this AttachedSystemParameterNames parameter)
    {
      if (parameter == AttachedSystemParameterNames.Text)
      {
        return $"#{parameter}#";
      }

      return parameter.ToString();
    }
  }
}
