// The XAML compiler's part of RepairInfoControl (InitializeComponent), written as it would generate it from
// RepairInfo/RepairInfoControl.xaml. That .xaml file is not in the tree, so the view is built only, not shown.
namespace Lanrovel.Setup.Frame.Gui.Content.RepairInfo;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

public partial class RepairInfoControl : IComponentConnector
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
        var resourceLocater = new Uri("/Lanrovel.Setup.Frame.Gui.Content;component/repairinfo/repairinfocontrol.xaml", UriKind.Relative);
        Application.LoadComponent(this, resourceLocater);
    }

    [DebuggerNonUserCode]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        this._contentLoaded = true;
    }
}
