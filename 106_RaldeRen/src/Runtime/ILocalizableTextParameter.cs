/*
 * Parameter whose content is a localizable text, both readable and settable.
 */
namespace RaldeRen.Runtime
{
  public interface ILocalizableTextParameter : IParameter
  {
    string LocalizableText { get; set; }
  }
}
