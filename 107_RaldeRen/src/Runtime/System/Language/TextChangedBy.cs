/*
 * Causes of a text change, named Language, Property and Param.
 */
namespace RaldeRen.Runtime.System.Language
{
  public enum TextChangedBy
  {
    Language,
    Property,
    Param,
  }
}
