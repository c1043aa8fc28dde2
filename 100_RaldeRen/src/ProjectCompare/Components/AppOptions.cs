namespace RaldeRen.ProjectCompare.Components;

/// <summary>
/// The application options the options dialog shows beside Options and UiOptions. No caller reads
/// or sets one of them yet.
/// </summary>
public class AppOptions
{
}
