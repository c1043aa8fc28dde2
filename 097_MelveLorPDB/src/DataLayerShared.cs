using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Helper;

namespace MelveLor.PDB
{
   /// <summary>
   /// How a group reads or writes its items: synchronously, or asynchronously with a callback.
   /// </summary>
   public enum AccessMode
   {
      Sync = 0,
      Synchronous = Sync,
      NoCallback = Sync,
      Async = 1,
      Asynchronous = Async,
      ViaCallback = Async,
   }

   /// <summary>
   /// One language value of an alarm's free parameter; IsChanged tells whether Value differs from
   /// the value it was added with.
   /// </summary>
   public class AlarmFreeParameterLocalizableValue
   {
      private readonly object _original;

      public AlarmFreeParameterLocalizableValue(int lcid, object value)
      {
         LCID = lcid;
         Value = value;
         _original = value;
      }

      public int LCID { get; private set; }

      /// <summary>The language's column name, "L" + LCID.</summary>
      public string SLCID
      {
         get { return "L" + LCID.ToString(CultureInfo.InvariantCulture); }
      }

      public object Value { get; set; }

      public bool IsChanged()
      {
         return IsParameterChanged(_original, Value);
      }

      /// <summary>DBNull and null count as the same value.</summary>
      public static bool IsParameterChanged(object original, object current)
      {
         bool originalEmpty = original == null || original is DBNull;
         bool currentEmpty = current == null || current is DBNull;
         if (originalEmpty || currentEmpty)
         {
            return originalEmpty != currentEmpty;
         }
         return !original.Equals(current);
      }
   }

   /// <summary>
   /// The per-language values of one free parameter of an alarm.
   /// </summary>
   public class AlarmFreeParameterLocalizable
   {
      public AlarmFreeParameterLocalizable(string name, FreeParameterDataTypes dataType)
      {
         Name = name;
         DataType = dataType;
         Values = new List<AlarmFreeParameterLocalizableValue>();
      }

      public string Name { get; private set; }
      public FreeParameterDataTypes DataType { get; private set; }
      public List<AlarmFreeParameterLocalizableValue> Values { get; private set; }

      public AlarmFreeParameterLocalizableValue AddValue(int lcid, object value)
      {
         var localizableValue = new AlarmFreeParameterLocalizableValue(lcid, value);
         Values.Add(localizableValue);
         return localizableValue;
      }

      public bool IsChanged()
      {
         return Values.Any(v => v.IsChanged());
      }

      /// <summary>
      /// True when the alarm table carries the per-language values of the free parameters (the
      /// column AlarmFreeParameterLocalizables the data layer adds).
      /// </summary>
      public static bool IsLocalizableFreeparametersAllowed(EditorTable table)
      {
         return table != null && table.Columns.Contains("AlarmFreeParameterLocalizables");
      }

      /// <summary>
      /// Sets the value of the named free parameter for one language in the alarm's list; a
      /// language without a value yet gets one. Nothing happens when the list lacks the parameter.
      /// </summary>
      public static void SetAlarmFreeParameterLocalizedValue(string name, List<AlarmFreeParameterLocalizable> localizables, int lcid, object value)
      {
         AlarmFreeParameterLocalizable localizable = localizables == null ? null : localizables.FirstOrDefault(l => l.Name == name);
         if (localizable == null) return;
         AlarmFreeParameterLocalizableValue localizedValue = localizable.Values.FirstOrDefault(v => v.LCID == lcid);
         if (localizedValue == null) localizable.AddValue(lcid, value);
         else localizedValue.Value = value;
      }
   }
}

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// A channel's message filter, kept in bits 4..6 of its BlobMode (bits 0..2 are the channel
   /// type).
   /// </summary>
   public static class ChannelMessageFilterHelper
   {
      private const int FirstBit = 4;
      private const int Mask = 0x7 << FirstBit;

      public static int GetChannelMessageFilterFromBlobMode(int blobMode)
      {
         return (blobMode & Mask) >> FirstBit;
      }

      public static int SetChannelMessageFilterinBlobMode(int blobMode, int messageFilter)
      {
         return (blobMode & ~Mask) | ((messageFilter << FirstBit) & Mask);
      }
   }
}
