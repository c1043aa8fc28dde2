/*
 * Sets design-time defaults for a newly created alarm line control. It runs the base defaults
 * first, then builds a typed collection of three alarm columns and sets two format strings, using
 * types the resolver looks up by name through reflection. Any exception raised after the base call
 * is caught, and its message is written through the host message service instead of propagating.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;

using AddIn.Shared.HostServices;

using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

using WPFDesign.Shared;

namespace SybeRen.View.Design.WPF
{
  // AlarmLineInitializer

  public class AlarmLineInitializer : DefaultInitializer
  {
    public AlarmLineInitializer()
    {
    }

    /// <summary>
    /// Initialize Defaults 
    /// </summary>
    /// <param Name="item">ModelItem </param>
    public override void InitializeDefaults(ModelItem item)
    {
      base.InitializeDefaults(item);
      try
      {
        Type cType = typeof(ObservableCollection<>);
        // The element type is only known once it has been resolved, so ObservableCollection<> is
        // closed over it with MakeGenericType and then filled through the non-generic IList.
        Type cAlarmColumn = RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmColumn");
        IList columns = (IList)Activator.CreateInstance(cType.MakeGenericType(new Type[] {cAlarmColumn}));
        Type cAlarmPropertyEnum = RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmProperty");
        // Enum.Parse turns each member name into a value of the resolved enum, and the columns are
        // added in the order ActivationTime, Text, Group.
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "ActivationTime")));
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "Text")));
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "Group")));
        item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Columns")].SetValue(columns);

        // Both format properties receive literal strings, and each identifier is built against the
        // same resolved AlarmLine type used for Columns.
        item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "FormatDate")].SetValue("@LongDate");
        item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "FormatTime")].SetValue("@LongTime");
      }
      catch (Exception x)
      {
        SharedHostContext.Instance.GetHostService<IHostMessageService>().TextToOutput("AlarmLineInitializer.InitializeDefaults: \n" + x.Message);
      }
    }

    /// <summary>
    /// Creates one column with the parameterless constructor and assigns the given enum value to
    /// its AlarmProperty property. It returns null when the column type cannot be resolved.
    /// </summary>
    private object CreateAlarmColumn(Object alarmProperty)
    {
      object alarmColumn = null;
      Type cAlarmColumn = RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmColumn");
      if (cAlarmColumn != null)
      {
        alarmColumn = Activator.CreateInstance(cAlarmColumn);
        cAlarmColumn.GetProperty("AlarmProperty").SetValue(alarmColumn, alarmProperty);
      }

      return alarmColumn;
    }
  }
}
