/*
 * Provides F1 help through an attached HelpString property. The static constructor registers the
 * property and a class-wide binding of ApplicationCommands.Help on every FrameworkElement. When F1
 * reaches an element that has a HelpString, a topic inside a compiled help file for the current UI
 * culture is opened. HelpString is the only per-element state.
 */
using System.IO;
using System.Windows;
using System.Windows.Input;
using MelveLor;

namespace RaldeRen.ProjectCompare.Components;

static class HelpProvider
{
    /// <summary>
    /// Holds the topic name, without folder or extension, that Executed places into the help path.
    /// </summary>
    public static readonly DependencyProperty HelpStringProperty;

    static HelpProvider()
    {
        HelpStringProperty = DependencyProperty.RegisterAttached("HelpString",
            typeof(string), typeof(HelpProvider));

        // register Help command on FrameworkElement to support F1 help
        var b = new CommandBinding(ApplicationCommands.Help,
            Executed, CanExecute);
        // A class binding applies to every FrameworkElement instance, so no per-window binding is
        // needed; the type must still be initialized before F1 can work.
        CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), b);
    }

    /// <summary>
    /// Leaving CanExecute false for elements without a HelpString lets the Help command keep
    /// routing up to an ancestor that has one.
    /// </summary>
    private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        var fe = sender as FrameworkElement;
        if ((fe != null) && (GetHelpString(fe) != null))
        {
            e.CanExecute = true;
        }
    }

    private static void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Built as settings path/Localization/culture name/Help/file, so each UI culture needs its
        // own copy of the help file.
        string path = Path.Combine(MelveLorSettings.Instance.Path, "Localization",
            System.Globalization.CultureInfo.CurrentUICulture.Name, "Help", "SybeRen.chm");

        string s = GetHelpString(sender as FrameworkElement);
        // For example, a HelpString of "Options" gives the topic
        // "Werkzeuge/Projektvergleich/Options.html".
        string topic = "Werkzeuge/Projektvergleich/" + s + ".html";
        System.Windows.Forms.Help.ShowHelp(null, path, topic);
    }

    public static string GetHelpString(DependencyObject obj)
    {
        return (string)obj.GetValue(HelpStringProperty);
    }

    public static void SetHelpString(DependencyObject obj, string value)
    {
        obj.SetValue(HelpStringProperty, value);
    }
}
