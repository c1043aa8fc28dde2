/*
 * Holds five designer initializers. After the default initialization runs, each one gives a
 * dropped control one starting property value. Four of them write the short name of the item's own
 * type into a text-like property, and one sets a horizontal text margin. The property is looked up
 * on item.ItemType, so each initializer can be attached to any control that declares the named
 * property.
 */
using System.Windows;
using System.Windows.Controls;

using Microsoft.Windows.Design.Model;

namespace SybeRen.View.Design.WPF
{
	//This class handles Initialization of the control when dragged to 
	//Visual Designer
	//Refers to VSIP Programming Guide for details
	public class TextPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
            base.InitializeDefaults(item);
			// Type.Name has no namespace, so a control whose type is named TextBox starts with the
			// text "TextBox".
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Text")].SetValue(item.ItemType.Name);
		}
	}

	public class HeaderTextPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
			base.InitializeDefaults(item);
			item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "HeaderText")].SetValue(item.ItemType.Name);
		}
	}

    public class LabelTextPropertyInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "LabelText")].SetValue(item.ItemType.Name);
        }
    }

    public class TextMarginPropertyInitializer : DefaultInitializer
	{
		public override void InitializeDefaults(ModelItem item)
		{
            base.InitializeDefaults(item);
            // Thickness takes left, top, right and bottom in that order, so this adds 8 units on
            // each horizontal side and nothing vertically.
            item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "TextMargin")].SetValue(new Thickness(8,0,8, 0));
		}
	}

 public class ValuePropertyInitializer : DefaultInitializer
    {
        public override void InitializeDefaults(ModelItem item)
        {
            base.InitializeDefaults(item);
            item.Properties[new Microsoft.Windows.Design.Metadata.PropertyIdentifier(item.ItemType, "Value")].SetValue(item.ItemType.Name);
        }
    }
}
