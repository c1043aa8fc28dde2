/*
 * Holds the user-chosen brushes for the six compare states and keeps them in step with both the
 * application resources and the settings store. Read starts from the resource brushes as defaults,
 * overrides them with stored color strings and writes the results back into the resources. That is
 * how CompareStateToBrushConverter and other resource users see the new colors. Clone gives an
 * editable copy, Adopt pushes an edited copy back into this instance and into the resources, and
 * Serialize persists the colors. Serialize depends on the settings service that only Read sets,
 * which Clone carries over.
 */
using System;
using System.Windows;
using System.Windows.Media;
using RaldeRen.ProjectCompare.Model;
using RaldeRen.ProjectCompare.Services;

namespace RaldeRen.ProjectCompare.Components;

public class UiOptions : NotifyPropertyChanged, ICloneable
{
    /// <summary>
    /// Section name under which every brush key is stored.
    /// </summary>
    private const string CONFIGURATION_PATH = "UiOptions";
    /// <summary>
    /// Shared by all instances and used to parse stored color strings back into brushes.
    /// </summary>
    private static readonly BrushConverter converter = new BrushConverter();
    /// <summary>
    /// Set only by Read and copied by Clone; an instance created any other way cannot Serialize.
    /// </summary>
    private ISettingsService configuration = null!;

    private SolidColorBrush compareStateNoneBrush = null!;
    /// <summary>
    /// The comparison is by reference, so assigning the same brush instance raises no change
    /// notification. The other five brush properties follow the same pattern.
    /// </summary>
    public SolidColorBrush CompareStateNoneBrush { get { return compareStateNoneBrush; } set { if (compareStateNoneBrush != value) { compareStateNoneBrush = value; OnPropertyChanged(); } } }
    private SolidColorBrush compareStateIdenticalBrush = null!;
    public SolidColorBrush CompareStateIdenticalBrush { get { return compareStateIdenticalBrush; } set { if (compareStateIdenticalBrush != value) { compareStateIdenticalBrush = value; OnPropertyChanged(); } } }
    private SolidColorBrush compareStateDifferentBrush = null!;
    public SolidColorBrush CompareStateDifferentBrush { get { return compareStateDifferentBrush; } set { if (compareStateDifferentBrush != value) { compareStateDifferentBrush = value; OnPropertyChanged(); } } }
    private SolidColorBrush compareStateLeftOnlyBrush = null!;
    public SolidColorBrush CompareStateLeftOnlyBrush { get { return compareStateLeftOnlyBrush; } set { if (compareStateLeftOnlyBrush != value) { compareStateLeftOnlyBrush = value; OnPropertyChanged(); } } }
    private SolidColorBrush compareStateRightOnlyBrush = null!;
    public SolidColorBrush CompareStateRightOnlyBrush { get { return compareStateRightOnlyBrush; } set { if (compareStateRightOnlyBrush != value) { compareStateRightOnlyBrush = value; OnPropertyChanged(); } } }
    private SolidColorBrush compareStateDeletedBrush = null!;
    public SolidColorBrush CompareStateDeletedBrush { get { return compareStateDeletedBrush; } set { if (compareStateDeletedBrush != value) { compareStateDeletedBrush = value; OnPropertyChanged(); } } }

    #region Read

    /// <summary>
    /// Each of the six brushes follows the same three steps: take the current resource color as a
    /// default, let the stored value override it, then put the parsed brush back into the
    /// resources. The matching resource must already exist and be a SolidColorBrush, or the cast
    /// fails.
    /// </summary>
    public static UiOptions Read(ISettingsService configuration)
    {
        var res = new UiOptions
        {
            configuration = configuration,
        };

        // Color.ToString produces the same hex form, for example "#FFFF0000", that Serialize
        // stores, so the default and stored values parse alike.
        var s = ((SolidColorBrush)Application.Current.Resources["CompareStateNoneBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateNoneBrush", s);
        // A stored string that BrushConverter cannot parse throws here, so a bad setting stops
        // Read.
        res.CompareStateNoneBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        // Replacing the resource entry, rather than changing its color, is what makes dynamic
        // resource users and the brush converter pick up the new brush.
        Application.Current.Resources["CompareStateNoneBrush"] = res.CompareStateNoneBrush;
        s = ((SolidColorBrush)Application.Current.Resources["CompareStateIdenticalBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateIdenticalBrush", s);
        res.CompareStateIdenticalBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        Application.Current.Resources["CompareStateIdenticalBrush"] = res.CompareStateIdenticalBrush;
        s = ((SolidColorBrush)Application.Current.Resources["CompareStateDifferentBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateDifferentBrush", s);
        res.CompareStateDifferentBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        Application.Current.Resources["CompareStateDifferentBrush"] = res.CompareStateDifferentBrush;
        s = ((SolidColorBrush)Application.Current.Resources["CompareStateLeftOnlyBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateLeftOnlyBrush", s);
        res.CompareStateLeftOnlyBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        Application.Current.Resources["CompareStateLeftOnlyBrush"] = res.CompareStateLeftOnlyBrush;
        s = ((SolidColorBrush)Application.Current.Resources["CompareStateRightOnlyBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateRightOnlyBrush", s);
        res.CompareStateRightOnlyBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        Application.Current.Resources["CompareStateRightOnlyBrush"] = res.CompareStateRightOnlyBrush;
        s = ((SolidColorBrush)Application.Current.Resources["CompareStateDeletedBrush"]).Color.ToString();
        s = configuration.GetValue(CONFIGURATION_PATH, "CompareStateDeletedBrush", s);
        res.CompareStateDeletedBrush = (SolidColorBrush)converter.ConvertFromString(s)!;
        Application.Current.Resources["CompareStateDeletedBrush"] = res.CompareStateDeletedBrush;

        return res;
    }

    #endregion

    #region Adopt

    /// <summary>
    /// Copies the brushes from otherOptions, for example an edited clone, so that listeners on this
    /// instance get change notifications; it then republishes all six brushes to the resources. The
    /// settings service of this instance is left unchanged.
    /// </summary>
    public void Adopt(UiOptions otherOptions)
    {
        CompareStateNoneBrush = otherOptions.CompareStateNoneBrush;
        CompareStateIdenticalBrush = otherOptions.CompareStateIdenticalBrush;
        CompareStateDifferentBrush = otherOptions.CompareStateDifferentBrush;
        CompareStateLeftOnlyBrush = otherOptions.CompareStateLeftOnlyBrush;
        CompareStateRightOnlyBrush = otherOptions.CompareStateRightOnlyBrush;
        CompareStateDeletedBrush = otherOptions.CompareStateDeletedBrush;
        Application.Current.Resources["CompareStateNoneBrush"] = CompareStateNoneBrush;
        Application.Current.Resources["CompareStateIdenticalBrush"] = CompareStateIdenticalBrush;
        Application.Current.Resources["CompareStateDifferentBrush"] = CompareStateDifferentBrush;
        Application.Current.Resources["CompareStateLeftOnlyBrush"] = CompareStateLeftOnlyBrush;
        Application.Current.Resources["CompareStateRightOnlyBrush"] = CompareStateRightOnlyBrush;
        Application.Current.Resources["CompareStateDeletedBrush"] = CompareStateDeletedBrush;
    }

    #endregion

    #region Clone

    /// <summary>
    /// A shallow copy: the brush instances are shared, so editing a copy means assigning new
    /// brushes, not mutating the existing ones.
    /// </summary>
    public object Clone()
    {
        return new UiOptions
        {
            configuration = configuration,
            CompareStateNoneBrush = CompareStateNoneBrush,
            CompareStateIdenticalBrush = CompareStateIdenticalBrush,
            CompareStateDifferentBrush = CompareStateDifferentBrush,
            CompareStateLeftOnlyBrush = CompareStateLeftOnlyBrush,
            CompareStateRightOnlyBrush = CompareStateRightOnlyBrush,
            CompareStateDeletedBrush = CompareStateDeletedBrush,
        };
    }

    #endregion

    #region Serialize

    /// <summary>
    /// Writes all six colors every time, whether they changed or not. SolidColorBrush.ToString
    /// gives the hex color string that Read parses back.
    /// </summary>
    public void Serialize()
    {
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateNoneBrush", CompareStateNoneBrush.ToString());
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateIdenticalBrush", CompareStateIdenticalBrush.ToString());
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateDifferentBrush", CompareStateDifferentBrush.ToString());
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateLeftOnlyBrush", CompareStateLeftOnlyBrush.ToString());
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateRightOnlyBrush", CompareStateRightOnlyBrush.ToString());
        configuration.SetValue(CONFIGURATION_PATH, "CompareStateDeletedBrush", CompareStateDeletedBrush.ToString());
    }

    #endregion
}
