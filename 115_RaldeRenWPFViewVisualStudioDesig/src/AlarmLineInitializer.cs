/*
 * Gives a newly created alarm-line model item three default columns plus date and time format
 * strings. InitializeDefaults resolves the control types by name through TypeResolver and builds
 * an ObservableCollection of the column type by reflection. It fills that collection through
 * CreateAlarmColumn, then writes Columns, FormatDate and FormatTime into the item's properties.
 */
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace RaldeRen.WPF.View.VisualStudio.Design
{
   /// <summary>
   /// Erstellt eine <see cref="AlarmLine"/> Instanz mit Standardwerten.
   /// </summary>
   public class AlarmLineInitializer : DefaultInitializer
   {
      public override void InitializeDefaults(ModelItem item)
      {
         base.InitializeDefaults(item);

         // Any exception, for example from a type name that does not resolve, is discarded here,
         // so properties set before the failure stay set and later ones keep what the base
         // defaults gave them.
         try
         {
            Type collectionType = typeof(ObservableCollection<>).MakeGenericType(new Type[] { TypeResolver.GetType("RaldeRen.Controls.AlarmColumn") });
            IList columnCollection = (IList)Activator.CreateInstance(collectionType);

            Type propertyType = TypeResolver.GetType("RaldeRen.Controls.AlarmProperty");

            // The order of these three calls is the column order stored in Columns: activation
            // time, text, then group.
            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "ActivationTime")));
            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "Text")));
            columnCollection.Add(CreateAlarmColumn(Enum.Parse(propertyType, "Group")));

            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "Columns")].SetValue(columnCollection);
            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "FormatDate")].SetValue("@LongDate");
            item.Properties[new PropertyIdentifier(TypeResolver.GetType("RaldeRen.Controls.AlarmLine"), "FormatTime")].SetValue("@LongTime");
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Returns null without using the argument when the column type does not resolve; otherwise
      /// returns a new column whose AlarmProperty is the given enum value.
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
