using System;
using System.Globalization;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB.Helper
{
   /// <summary>
   /// A channel's ProgID of two parts (computer and server, or type and device), stored as
   /// "first\second"; a ProgID without the separator is the second part alone.
   /// </summary>
   public static class ProgIDHelper
   {
      private const char Separator = '\\';

      public static string CreateProgID(string first, string second)
      {
         return string.IsNullOrEmpty(first) ? (second ?? string.Empty) : first + Separator + (second ?? string.Empty);
      }

      public static void SeperateProgID(string progID, ref string first, ref string second)
      {
         first = string.Empty;
         second = string.Empty;
         if (string.IsNullOrEmpty(progID)) return;
         string id = progID.TrimStart(Separator);
         int index = id.IndexOf(Separator);
         if (index < 0)
         {
            second = id;
            return;
         }
         first = id.Substring(0, index);
         second = id.Substring(index + 1);
      }
   }

   /// <summary>
   /// Languages as the editors offer them.
   /// </summary>
   public static class LanguageHelper
   {
      /// <summary>
      /// The language's name; withLcid appends its number, e.g. "German (Germany) [1031]".
      /// </summary>
      public static string GetLocaleString(int lcid, bool withLcid)
      {
         string name;
         try
         {
            name = CultureInfo.GetCultureInfo(lcid).DisplayName;
         }
         catch (CultureNotFoundException)
         {
            name = lcid.ToString(CultureInfo.InvariantCulture);
         }
         return withLcid ? name + " [" + lcid.ToString(CultureInfo.InvariantCulture) + "]" : name;
      }

      public static string GetLocaleString(int lcid)
      {
         return GetLocaleString(lcid, false);
      }

      /// <summary>
      /// All specific languages of the system, by name.
      /// </summary>
      public static EnumerationValueCollection GetLocalesEnumeration()
      {
         EnumerationValueCollection values = new EnumerationValueCollection();
         CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
         Array.Sort(cultures, (a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture));
         foreach (CultureInfo culture in cultures)
         {
            if (culture.LCID != CultureInfo.InvariantCulture.LCID && culture.LCID != 4096) values.Add(culture.LCID, culture.DisplayName);
         }
         return values;
      }

      /// <summary>
      /// The keyboard layouts to choose from: one per language, by the language's number.
      /// </summary>
      public static EnumerationValueCollection GetKeyboardLayoutEnumeration()
      {
         EnumerationValueCollection values = new EnumerationValueCollection();
         foreach (EnumerationValue value in GetLocalesEnumeration())
         {
            values.Add(((int)value.Value).ToString("X8", CultureInfo.InvariantCulture), value.DisplayValue);
         }
         return values;
      }
   }
}
