/*
 * Empty UserControl base type that both comparison pages derive from.
 */
using System.Windows.Controls;

namespace RaldeRen.ProjectCompare.View
{
  public class ComparePageBase: UserControl
  {
  }
}
