using System;
using System.Collections.Generic;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// One choice of an enumeration field: the stored value and the text shown for it.
   /// </summary>
   [Serializable]
   public class EnumerationValue
   {
      public EnumerationValue(int value, string displayValue)
      {
         Value = value;
         DisplayValue = displayValue;
      }

      public EnumerationValue(int value)
         : this(value, value.ToString())
      {
      }

      public int Value { get; set; }
      public string DisplayValue { get; set; }

      public override string ToString()
      {
         return DisplayValue;
      }
   }

   /// <summary>
   /// The choices of an enumeration field, in display order.
   /// </summary>
   [Serializable]
   public class EnumerationValueCollection : List<EnumerationValue>
   {
      public EnumerationValueCollection()
      {
      }

      public EnumerationValueCollection(IEnumerable<EnumerationValue> values)
         : base(values)
      {
      }

      /// <summary>
      /// The text of a value; null when the value is not a choice.
      /// </summary>
      public string GetDisplayValue(int value)
      {
         EnumerationValue found = Find(e => e.Value == value);
         return found == null ? null : found.DisplayValue;
      }
   }
}
