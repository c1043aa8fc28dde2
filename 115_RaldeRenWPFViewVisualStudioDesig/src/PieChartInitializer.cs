/*
 * Fills a new pie chart's Items with three sample segments that are built entirely through
 * reflection. InitializeDefaults makes an ObservableCollection of the resolved segment type and
 * asks CreatePieSegment for each segment. It then assigns that list to the Items property of the
 * resolved PieChart type. Any exception along the way is swallowed, leaving whatever the base
 * initializer set.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Media;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
    public class PieChartInitializer : DefaultInitializer
    {
        public PieChartInitializer()
        {
        }

        public override void InitializeDefaults(ModelItem item)
        {
            // Call base class method first
            base.InitializeDefaults(item);
            
            try
            {
                // Create an ObservableCollection of the generic type
                Type collectionType = typeof(ObservableCollection<>);
                Type pieSegmentType = TypeResolver.GetType("RaldeRen.Controls.PieSegment");
                
                // MakeGenericType throws when the segment type resolves to null, which jumps
                // straight to the catch before Items is touched.
                IList itemsCollection = (IList)Activator.CreateInstance(collectionType.MakeGenericType(pieSegmentType));
                
                // Add sample pie segments
                itemsCollection.Add(CreatePieSegment(10, Brushes.DeepSkyBlue));
                itemsCollection.Add(CreatePieSegment(20, Brushes.LightBlue));
                itemsCollection.Add(CreatePieSegment(30, Brushes.DodgerBlue));
                
                // Set the Items property to our collection
                item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.PieChart"), "Items")]
                    .SetValue(itemsCollection);
            }
            catch (Exception)
            {
                // If anything fails, just leave the default empty collection
            }
        }

        /// <summary>
        /// Builds one segment through its parameterless constructor and sets Value, Fill,
        /// Foreground and Text by name. A property the type lacks is skipped by the
        /// null-conditional calls, while a type mismatch in SetValue throws to the caller's catch.
        /// </summary>
        private object CreatePieSegment(double value, Brush fillBrush)
        {
            // Resolved again on every call, so the three samples mean three lookups.
            Type pieSegmentType = TypeResolver.GetType("RaldeRen.Controls.PieSegment");
            
            if (pieSegmentType == null)
            {
                return null;
            }
            
            // Create instance of PieSegment
            object segment = Activator.CreateInstance(pieSegmentType);
            
            // Set properties
            PropertyInfo valueProperty = pieSegmentType.GetProperty("Value");
            PropertyInfo fillProperty = pieSegmentType.GetProperty("Fill");
            PropertyInfo foregroundProperty = pieSegmentType.GetProperty("Foreground");
            PropertyInfo textProperty = pieSegmentType.GetProperty("Text");
            
            valueProperty?.SetValue(segment, value);
            fillProperty?.SetValue(segment, fillBrush);
            foregroundProperty?.SetValue(segment, Brushes.White);
            textProperty?.SetValue(segment, "PieSegment");
            
            return segment;
        }
    }
}
