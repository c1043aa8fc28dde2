using System;
using System.Collections.Generic;

namespace MelveLor.PDB.Collections
{
   /// <summary>
   /// One choice of an enumeration field: the stored value and what is shown for it.
   /// </summary>
   [Serializable]
   public class EnumerationValue
   {
      /// <summary>For object initializers that set Value and DisplayValue.</summary>
      public EnumerationValue()
      {
      }

      public EnumerationValue(object value, object displayValue)
      {
         Value = value;
         DisplayValue = displayValue;
      }

      public EnumerationValue(object value)
         : this(value, value)
      {
      }

      /// <summary>
      /// The stored value: a number for most enumerations, a text for some (fonts, names).
      /// </summary>
      public object Value { get; set; }
      /// <summary>
      /// The object shown for the value: a text, or an object whose ToString() gives the text.
      /// </summary>
      public object DisplayValue { get; set; }

      public override string ToString()
      {
         return DisplayValue?.ToString();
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

      public EnumerationValue Add(object value, object displayValue)
      {
         EnumerationValue enumerationValue = new EnumerationValue(value, displayValue);
         Add(enumerationValue);
         return enumerationValue;
      }

      /// <summary>
      /// The text of a value; null when the value is not a choice.
      /// </summary>
      public string GetDisplayValue(object value)
      {
         EnumerationValue found = Find(e => Equals(e.Value, value) || e.Value != null && value != null && e.Value.ToString() == value.ToString());
         return found?.DisplayValue?.ToString();
      }
   }
}
