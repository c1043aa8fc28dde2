using System;
using System.Windows.Media;
using Microsoft.Windows.Design.Model;
using AddIn.Shared.HostServices;
using WPFDesign.Shared;

namespace SybeRen.View.Design.WPF
{
	//This class handles Initialization of the control when dragged to 
	//Visual Designer
	//Refers to VSIP Programming Guide for details
	public class PieSegmentInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);

			try
			{
			// If the type cannot be resolved, building the property identifier fails, and the
			// catch below reports the error to the host output.
			var type = RaldeRenTypeResolver.GetType("RaldeRen.Controls.PieSegment");

			// Fill setzen
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(type, "Fill")].SetValue(Brushes.RoyalBlue);

			// Foreground setzen
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(type, "Foreground")].SetValue(Brushes.White);


			}
			catch (Exception e)
			{
				SharedHostContext.Instance.GetHostService<IHostMessageService>().TextToOutput("InitializeDefaults.InitializeDefaults: \n" + e.Message);
			}

		}
	}
}
