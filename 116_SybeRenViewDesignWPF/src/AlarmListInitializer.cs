/*
 * Sets design-time defaults for a newly created alarm list control. After the base defaults, it
 * uses reflection to build a typed collection of three alarm columns and assigns it to the
 * control's Columns property. Any exception thrown inside the try, such as a member name that
 * Enum.Parse rejects, is caught, and its message is sent to the host message service's output.
 */
using AddIn.Shared.HostServices;

using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Metadata;

using System;
using System.Collections;
using System.Collections.ObjectModel;
using WPFDesign.Shared;

namespace SybeRen.View.Design.WPF
{
  // AlarmListInitializer
  public class AlarmListInitializer : DefaultInitializer
  {
    public AlarmListInitializer()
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
        Type cAlarmColumn = RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmColumn");
        // The open generic collection is closed over the resolved column type with MakeGenericType
        // and filled through IList.
        IList columns = (IList)Activator.CreateInstance(cType.MakeGenericType(new Type[] {cAlarmColumn}));
        Type cAlarmPropertyEnum = RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmProperty");
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "ActivationTime")));
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "Text")));
        columns.Add(CreateAlarmColumn(Enum.Parse(cAlarmPropertyEnum, "Group")));

        // Only Columns is assigned here, with no date or time format defaults.
        item.Properties[new PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Columns")].SetValue(columns);
      }
      catch (Exception x)
      {
        SharedHostContext.Instance.GetHostService<IHostMessageService>().TextToOutput("AlarmListInitializer.InitializeDefaults: \n" + x.Message);
      }
    }

    /// <summary>
    /// Creates a column with its parameterless constructor and stores the enum value in its
    /// AlarmProperty. It yields null if the column type is not resolved.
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
