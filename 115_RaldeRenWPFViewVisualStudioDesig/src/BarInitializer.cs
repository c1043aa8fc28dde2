/*
 * Gives a newly created bar model item a default set of five value ranges, each with its own fill
 * brush. InitializeDefaults resolves the limit collection type by name, creates an instance of it
 * and calls its Add method through reflection. Each added range comes from CreateLimit, and the
 * finished collection is stored in the item's Limits property.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System;
using System.Reflection;
using System.Windows.Media;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
   /// <summary>
   /// Erstellt eine <see cref="Bar"/> Instanz mit Standardwerten.
   /// </summary>
   public class BarInitializer : DefaultInitializer
   {
      public override void InitializeDefaults(ModelItem item)
      {
         // base.InitializeDefaults sits inside the try, so an exception it throws is discarded as
         // well. The same goes for failures in type lookup, brush parsing or reflection calls.
         try
         {
            base.InitializeDefaults(item);

            BrushConverter col = new BrushConverter();

            Type limitCollectionType = TypeResolver.GetType("RaldeRen.Controls.LimitCollection");

            object collectionInstance = Activator.CreateInstance(limitCollectionType);
            MethodInfo addMethod = limitCollectionType.GetMethod("Add");
            // The ranges join end to end, 0 to 20, 20 to 40, 40 to 60, 60 to 80 and 80 to 100, so
            // each end value equals the next start value.
            addMethod.Invoke(collectionInstance, new object[] { CreateLimit(0.0, 20.0, (Brush)col.ConvertFrom("#FFE5F0FF")) });
            addMethod.Invoke(collectionInstance, new object[] { CreateLimit(20.0, 40.0, (Brush)col.ConvertFrom("#D7E4F2")) });
            addMethod.Invoke(collectionInstance, new object[] { CreateLimit(40.0, 60.0, (Brush)col.ConvertFrom("#B9D1EA")) });
            addMethod.Invoke(collectionInstance, new object[] { CreateLimit(60.0, 80.0, (Brush)col.ConvertFrom("#3399FF")) });
            addMethod.Invoke(collectionInstance, new object[] { CreateLimit(80.0, 100.0, (Brush)col.ConvertFrom("#0066CC")) });

            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.Bar"), "Limits")].SetValue(collectionInstance);
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Returns null when the limit type does not resolve; otherwise sets StartValue, EndValue and
      /// Fill by reflection on a new instance.
      /// </summary>
      private object CreateLimit(double startValue, double endValue, Brush fillBrush)
      {
         object newObj = null;
         Type limitType = TypeResolver.GetType("RaldeRen.Controls.Limit");
         if (limitType != null)
         {
            newObj = Activator.CreateInstance(limitType);
            PropertyInfo startValueInfo = limitType.GetProperty("StartValue");
            PropertyInfo endValueInfo = limitType.GetProperty("EndValue");
            PropertyInfo fillInfo = limitType.GetProperty("Fill");
            startValueInfo.SetValue(newObj, startValue);
            endValueInfo.SetValue(newObj, endValue);
            fillInfo.SetValue(newObj, fillBrush);
         }

         return newObj;
      }
   }
}
