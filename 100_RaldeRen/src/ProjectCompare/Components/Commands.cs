/*
 * Defines the application's routed commands, their localized menu texts and their default keyboard
 * shortcuts. The Menu* properties fetch their text from TextRes each time they are read. Each
 * command is built once during type initialization, so it keeps the text that was current at that
 * moment. The static constructor then adds the key gestures, which WPF matches against command
 * bindings in the element tree. OpenPage, Next and Prev are plain RoutedCommands because they
 * carry no menu text.
 */
using System;
using System.Windows.Input;
using RaldeRen.Localization;

namespace RaldeRen.ProjectCompare.Components;

public static class Commands
{
    /// <summary>
    /// Static initializers run in textual order, so this field must stay above the command
    /// properties that pass it as owner type; if it were moved below them, they would receive null.
    /// </summary>
    private static Type thisType = typeof(Commands);
    /// <summary>
    /// These look up the text on every read, while the commands below capture it only once, during
    /// type initialization.
    /// </summary>
    public static string MenuFileQuit => TextRes.GetText("MenuFileQuit");
    public static string MenuFileOpenProjects => TextRes.GetText("MenuFileOpenProjects");
    public static string MenuEditCopyToLeft => TextRes.GetText("MenuEditCopyToLeft");
    public static string MenuEditCopyToRight => TextRes.GetText("MenuEditCopyToRight");
    public static string MenuNavigationBack => TextRes.GetText("MenuNavigationBack");
    public static string MenuNavigationOpenContainer => TextRes.GetText("MenuNavigationOpenContainer");
    public static string MenuNavigationOpenObject => TextRes.GetText("MenuNavigationOpenObject");
    public static string MenuNavigationOpenProperties => TextRes.GetText("MenuNavigationOpenProperties");
    public static string MenuNavigationNextDiff => TextRes.GetText("MenuNavigationNextDiff");
    public static string MenuNavigationPrevDiff => TextRes.GetText("MenuNavigationPrevDiff");
    public static string MenuToolsOptions => TextRes.GetText("MenuToolsOptions");
    public static string MenuHelpViewHelp => TextRes.GetText("MenuHelpViewHelp");
    public static string MenuHelpOpenAboutDialog => TextRes.GetText("MenuHelpOpenAboutDialog");

    /// <summary>
    /// The first argument is the display text and the second is the command name, which must be
    /// unique within the owner type.
    /// </summary>
    public static RoutedUICommand Quit { get; } = new RoutedUICommand(MenuFileQuit, "Quit", thisType);
    public static RoutedUICommand Back { get; } = new RoutedUICommand(MenuNavigationBack, "Back", thisType);
    public static RoutedUICommand OpenContainer { get; } = new RoutedUICommand(MenuNavigationOpenContainer, "OpenContainer", thisType);
    public static RoutedUICommand OpenObjects { get; } = new RoutedUICommand(MenuNavigationOpenObject, "OpenObjects", thisType);
    public static RoutedUICommand OpenProps { get; } = new RoutedUICommand(MenuNavigationOpenProperties, "OpenProps", thisType);
    public static RoutedUICommand OpenProjects { get; } = new RoutedUICommand(MenuFileOpenProjects, "OpenProjects", thisType);
    public static RoutedUICommand CopyToLeft { get; } = new RoutedUICommand(MenuEditCopyToLeft, "CopyToLeft", thisType);
    public static RoutedUICommand CopyToRight { get; } = new RoutedUICommand(MenuEditCopyToRight, "CopyToRight", thisType);
    public static RoutedUICommand NextDiff { get; } = new RoutedUICommand(MenuNavigationNextDiff, "NextDiff", thisType);
    public static RoutedUICommand PrevDiff { get; } = new RoutedUICommand(MenuNavigationPrevDiff, "PrevDiff", thisType);
    /// <summary>
    /// Without display text this command cannot supply its own menu header, so it is meant for key
    /// or code invocation only.
    /// </summary>
    public static RoutedCommand OpenPage { get; } = new RoutedCommand("OpenPage", thisType);
    public static RoutedUICommand OpenOptionsDialog { get; } = new RoutedUICommand(MenuToolsOptions, "OpenOptionsDialog", thisType);
    public static RoutedCommand Next { get; } = new RoutedCommand("Next", thisType);
    public static RoutedCommand Prev { get; } = new RoutedCommand("Prev", thisType);

    /// <summary>
    /// Runs after all the property initializers, so every command exists before a gesture is added
    /// to it.
    /// </summary>
    static Commands()
    {
        Quit.InputGestures.Add(new KeyGesture(Key.F4, ModifierKeys.Alt));
        Back.InputGestures.Add(new KeyGesture(Key.Escape));
        // OpenPage and OpenContainer both get plain Return, so which of them fires depends on
        // which command binding the key routing reaches first.
        OpenPage.InputGestures.Add(new KeyGesture(Key.Return));
        OpenContainer.InputGestures.Add(new KeyGesture(Key.Return));
        OpenObjects.InputGestures.Add(new KeyGesture(Key.Return, ModifierKeys.Control));
        OpenProps.InputGestures.Add(new KeyGesture(Key.Return, ModifierKeys.Shift));
        OpenProjects.InputGestures.Add(new KeyGesture(Key.O, ModifierKeys.Control));
        CopyToLeft.InputGestures.Add(new KeyGesture(Key.Left, ModifierKeys.Alt));
        CopyToRight.InputGestures.Add(new KeyGesture(Key.Right, ModifierKeys.Alt));
        // The Alt variants of Up and Down move between differences, while plain Up and Down below
        // drive Next and Prev.
        NextDiff.InputGestures.Add(new KeyGesture(Key.Down, ModifierKeys.Alt));
        PrevDiff.InputGestures.Add(new KeyGesture(Key.Up, ModifierKeys.Alt));
        Next.InputGestures.Add(new KeyGesture(Key.Down));
        Prev.InputGestures.Add(new KeyGesture(Key.Up));
    }
}
