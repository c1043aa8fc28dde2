/*
 * Gives a newly created bar control a default set of five value ranges. Each range is built by
 * reflection from the resolved Limit type and filled with a start value, an end value and a brush.
 * It is then added to a resolved limit collection through that collection's Add method, and the
 * collection is assigned to the control's Limits property. The base defaults also run inside the
 * try, so a failure there is caught and reported to the host output rather than thrown.
 */
using System;
using System.Reflection;
using AddIn.Shared.HostServices;
using Microsoft.Windows.Design.Model;
using System.Windows.Media;
using WPFDesign.Shared;

namespace SybeRen.View.Design.WPF
{
  // BarInitializer
  public class BarInitializer : DefaultInitializer
  {
    public BarInitializer()
    {
    }

    /// <summary>
    /// Initialize Defaults 
    /// </summary>
    /// <param Name="item">ModelItem </param>
    public override void InitializeDefaults(ModelItem item)
    {
      try
      {
        base.InitializeDefaults(item);

        // A single converter parses every hex color string below, and each result is cast to
        // Brush.
        BrushConverter bc = new BrushConverter();

        Type cLimitCollection = RaldeRenTypeResolver.GetType("RaldeRen.Controls.LimitCollection");
        object limits = Activator.CreateInstance(cLimitCollection);
        MethodInfo add = cLimitCollection.GetMethod("Add");
        // The five ranges tile 0 to 100 in steps of 20, with each end equal to the next start
        // (0–20, then 20–40, up to 80–100). Each band gets its own fill.
        add.Invoke(limits, new object[] { CreateLimit(0, 20, (Brush)bc.ConvertFrom("#FFE5F0FF")) });
        add.Invoke(limits, new object[] { CreateLimit(20, 40, (Brush)bc.ConvertFrom("#D7E4F2")) });
        add.Invoke(limits, new object[] { CreateLimit(40, 60, (Brush)bc.ConvertFrom("#B9D1EA")) });
        add.Invoke(limits, new object[] { CreateLimit(60, 80, (Brush)bc.ConvertFrom("#3399FF")) });
        add.Invoke(limits, new object[] { CreateLimit(80, 100, (Brush)bc.ConvertFrom("#0066CC")) });

        item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(RaldeRenTypeResolver.GetType("RaldeRen.Controls.Bar"), "Limits")].SetValue(limits);
      }
      catch (Exception x)
      {
        SharedHostContext.Instance.GetHostService<IHostMessageService>().TextToOutput("BarInitializer.InitializeDefaults: \n" + x.Message);
      }
    }

    /// <summary>
    /// Instantiates a Limit with its parameterless constructor and sets StartValue, EndValue and
    /// Fill by reflection. It returns null if the Limit type cannot be resolved.
    /// </summary>
    private object CreateLimit(double startValue, double endValue, Brush fillBrush)
    {
      object limit = null;
      Type cLimit = RaldeRenTypeResolver.GetType("RaldeRen.Controls.Limit");
      if (cLimit != null)
      {
        limit = Activator.CreateInstance(cLimit);
        PropertyInfo pStartValue = cLimit.GetProperty("StartValue");
        PropertyInfo pEndValue = cLimit.GetProperty("EndValue");
        PropertyInfo pFill = cLimit.GetProperty("Fill");

        pStartValue.SetValue(limit, startValue);
        pEndValue.SetValue(limit, endValue);
        pFill.SetValue(limit, fillBrush);
      }

      return limit;
    }
  }
}
