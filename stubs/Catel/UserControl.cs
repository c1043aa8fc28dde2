// Stand-in for Catel.Windows.Controls.UserControl (Catel.MVVM, not served here): the base of
// 008's XAML views (xmlns http://schemas.catelproject.com); a plain WPF UserControl.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.catelproject.com", "Catel.Windows.Controls")]

namespace Catel.Windows.Controls
{
    public class UserControl : System.Windows.Controls.UserControl
    {
    }
}
