/*
 * Gives a newly created alarm-list model item three default columns. InitializeDefaults resolves
 * the column and property types by name and builds a typed ObservableCollection through
 * reflection. It adds one column per enum value through CreateAlarmColumn and stores the
 * collection in the item's Columns property.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
   /// <summary>
   /// Erstellt eine <see cref="AlarmList"/> Instanz mit Standardwerten.
   /// </summary>
   public class AlarmListInitializer : DefaultInitializer
   {
      public override void InitializeDefaults(ModelItem item)
      {
         base.InitializeDefaults(item);

         // If any step throws, the exception is discarded and Columns keeps the value left by the
         // base defaults.
         try
         {
            Type collectionType = typeof(ObservableCollection<>).MakeGenericType(new Type[] { TypeResolver.GetType("RaldeRen.Controls.AlarmColumn") });
            IList columnCollection = (IList)Activator.CreateInstance(collectionType);

            Type propertyType = TypeResolver.GetType("RaldeRen.Controls.AlarmProperty");

            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "ActivationTime")));
            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "Text")));
            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "Group")));

            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmList"), "Columns")].SetValue(columnCollection);
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Creates one column instance and sets its AlarmProperty by reflection, or returns null when
      /// the column type name does not resolve.
      /// </summary>
      private object CreateAlarmColumn(object alarmProperty)
      {
         object newObj = null;
         Type alarmColumnType = TypeResolver.GetType("RaldeRen.Controls.AlarmColumn");
         if (alarmColumnType != null)
         {
            newObj = Activator.CreateInstance(alarmColumnType);
            alarmColumnType.GetProperty("AlarmProperty").SetValue(newObj, alarmProperty);
         }

         return newObj;
      }
   }
}
