/*
 * Builds the list of VT type choices offered as an enumeration, pairing each VTType value with its
 * name as text. The eleven entries come in a fixed order: the signed and unsigned integers, then
 * the two floating types, bool, string and date.
 */
using System.Collections.Generic;
using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   public class VTTypeHelper
   {
      #region		" Public Methods		"

      public static EnumerationValue[] GetVTTypeEnumeration(bool with_VT_Bit)
      {
         List<EnumerationValue> enumValuesList = new List<EnumerationValue>();
         // int1
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_I1, "VT_I1"));
         // int2
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_I2, "VT_I2"));
         // int4
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_I4, "VT_I4"));
         // uint1
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_UI1, "VT_UI1"));
         // uint2
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_UI2, "VT_UI2"));
         // uint4
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_UI4, "VT_UI4"));
         // float
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_R4, "VT_R4"));
         // double
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_R8, "VT_R8"));
         // bool
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_BOOL, "VT_BOOL"));
         // string
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_BSTR, "VT_BSTR"));
         // date
         enumValuesList.Add(new EnumerationValue((int)VTType.VT_DATE, "VT_DATE"));
         // VT_BIT is added with the literal 256 rather than a VTType member, placed last, and only
         // when the caller asks for it.
         if (with_VT_Bit) enumValuesList.Add(new EnumerationValue(256, "VT_BIT"));

         return enumValuesList.ToArray();
      }

      #endregion
   }
}
