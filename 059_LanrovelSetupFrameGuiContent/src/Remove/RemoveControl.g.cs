// The XAML compiler's part of RemoveControl (InitializeComponent), written as it would generate it from
// Remove/RemoveControl.xaml. That .xaml file is not in the tree, so the view is built only, not shown.
namespace Lanrovel.Setup.Frame.Gui.Content.Remove;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

public partial class RemoveControl : IComponentConnector
{
    private bool _contentLoaded;

    [DebuggerNonUserCode]
    public void InitializeComponent()
    {
        if (this._contentLoaded)
        {
            return;
        }

        this._contentLoaded = true;
        var resourceLocater = new Uri("/Lanrovel.Setup.Frame.Gui.Content;component/remove/removecontrol.xaml", UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        this._contentLoaded = true;
    }
}
