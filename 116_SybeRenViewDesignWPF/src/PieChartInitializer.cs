/*
 * Fills a newly dropped pie chart with three sample segments so that it shows something in the
 * designer. The chart and segment types are looked up by name at design time, so the code builds
 * an ObservableCollection of the segment type, creates each segment through reflection, and
 * assigns the collection to the chart's Items property. Any exception is reported to the host's
 * output text instead of reaching the designer.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Media;
using Microsoft.Windows.Design.Model;
using AddIn.Shared.HostServices;
using WPFDesign.Shared;

namespace SybeRen.View.Design.WPF
{
	//This class handles Initialization of the control when dragged to 
	//Visual Designer
	//Refers to VSIP Programming Guide for details
	public class PieChartInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
             base.InitializeDefaults(item);

			try
			{
			// Create ObservableCollection<PieSegment> dynamisch
			var observableType = typeof(System.Collections.ObjectModel.ObservableCollection<>);
			var pieSegmentType = RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment");
			// MakeGenericType closes the open collection type over the looked-up segment type, and
			// the cast to the non-generic IList lets Add accept the untyped segment objects.
			var segments = (IList)Activator.CreateInstance(observableType.MakeGenericType(pieSegmentType));

			// PieSegments mit verschiedenen Farben hinzufügen
			segments.Add(CreatePieSegment(10, Brushes.DeepSkyBlue));
			segments.Add(CreatePieSegment(20, Brushes.LightBlue));
			segments.Add(CreatePieSegment(30, Brushes.DodgerBlue));

			// Property "Items" setzen

			var type = RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieChart");
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(type, "Items")].SetValue(segments);
			}
			catch (Exception e)
			{
				SharedHostContext.Instance.GetHostService<IHostMessageService>().TextToOutput("InitializeDefaults.InitializeDefaults: \n" + e.Message);
			}
		}

		/// <summary>
		/// Builds one segment by reflection. A property is set only if the type exposes it, and the
		/// method returns null instead of an instance when the segment type lookup gives null.
		/// </summary>
		private object CreatePieSegment(double value, Brush fillBrush)
		{
			var type = RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment");
			if (type == null) return null;

			var segment = Activator.CreateInstance(type);
			PropertyInfo rawValueProp = type.GetProperty("RawValue");
			PropertyInfo fillProp = type.GetProperty("Fill");
			PropertyInfo foregroundProp = type.GetProperty("Foreground");
			PropertyInfo textProp = type.GetProperty("Text");

			rawValueProp?.SetValue(segment, value);
			fillProp?.SetValue(segment, fillBrush);
			foregroundProp?.SetValue(segment, Brushes.White);
			textProp?.SetValue(segment, "PieSegment");

			return segment;
		}

	}
}
