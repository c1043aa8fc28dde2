// The XAML compiler's part of ProgressControl (InitializeComponent), written as it would generate it from
// Progress/ProgressControl.xaml. That .xaml file is not in the tree, so the view is built only, not shown.
namespace Lanrovel.Setup.Frame.Gui.Content.Progress;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

public partial class ProgressControl : IComponentConnector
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
        var resourceLocater = new Uri("/Lanrovel.Setup.Frame.Gui.Content;component/progress/progresscontrol.xaml", UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        if (connectionId == 1)
        {
            ((ProgressControl)target).Loaded += this.UserControl_Loaded;
            ((ProgressControl)target).Unloaded += this.UserControl_Unloaded;
            return;
        }

        this._contentLoaded = true;
    }
}
