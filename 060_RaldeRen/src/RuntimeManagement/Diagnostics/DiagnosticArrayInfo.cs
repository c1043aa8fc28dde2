using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldeRen.RuntimeManagement.Diagnostics
{
   /// <summary>
   /// Contains information about the <see cref="DiagnosticArrayDimension">DiagnosticArrayDimensions</see>
   /// of an array element.
   /// </summary>
   public class DiagnosticArrayInfo
   {
      /// <summary>
      /// Contains all array dimensions.
      /// </summary>
      public DiagnosticArrayDimension[] ArrayDimensions { get; set; }
   }

   /// <summary>
   /// Contains the offset and the length of a single array dimension.
   /// </summary>
   public class DiagnosticArrayDimension
   {
      /// <summary>
      /// Contains the lower bound of an array dimension.
      /// </summary>
      public Int32 Offset { get; set; }

      /// <summary>
      /// Contains the length of the array dimension.
      /// </summary>
      public Int32 Length { get; set; }
   }

   /// <summary>
   /// Contains string representations of <see cref="DiagnosticArrayInfo"/>.
   /// </summary>
   public static class DiagnosticArrayInfoExtensions
   {
      /// <summary>
      /// Gets the array info with all dimension bounds an lengths.
      /// </summary>
      /// <param name="arrayInfo"></param>
      /// <returns></returns>
      public static String GetArrayInfoString(this DiagnosticArrayInfo arrayInfo)
      {
         // The argument is concatenated as an object, so the prefix shows the result of its
         // ToString. The dimension part follows the array's order.
         return String.Concat("Array(" + arrayInfo + "):", GetArrayDimensionsString(arrayInfo.ArrayDimensions));
      }

      /// <summary>
      /// Contains the string representation of an array dimensions.
      /// </summary>
      /// <param name="arrayDimensions">the array dimensions.</param>
      /// <returns>A string in the form <c>[3,5,6]</c> for single dimension arrays.
      /// For arrays with an offset greater 0, the format will be <c>[3..2,5..2,6..2]</c>.</returns>
      public static String GetArrayDimensionsString(this IEnumerable<DiagnosticArrayDimension> arrayDimensions)
      {
         // The ArrayDimensions string may look like this:
         // [3,5,6] for 3 "normal" dimensions, starting at 0
         // or inside a bit array like this: [3..2,5..2,6..2] starting at 2
         // as we want to have a "[]" in every case, we start with that:
         String arrayDimensionsString = "[";

         // The flag puts commas only between dimensions. An empty sequence gives "[]".
         Boolean firstDimension = true;
         foreach (DiagnosticArrayDimension dimension in arrayDimensions)
         {
            if (firstDimension)
            {
               firstDimension = false;
            }
            else
            {
               arrayDimensionsString += ",";
            }
            // Dimensions starting at 0 show only their length, for example {Offset 0, Length 3}
            // gives "3".
            if (dimension.Offset == 0)
            {
               // this is a "normal" dimension, just add it
               arrayDimensionsString += dimension.Length.ToString(); // pDimensInfo[ ieArrayDim ].ulElementCount
            }
            else
            {
               // this is a dimension, that starts with another index than 0 - this happens inside a bit array
               arrayDimensionsString +=
                   dimension.Length.ToString() + ".." + // pDimensInfo[ ieArrayDim ].ulElementCount
                   dimension.Offset.ToString(); // pDimensInfo[ ieArrayDim ].lBound
            }
         }
         arrayDimensionsString += "]";

         return arrayDimensionsString;
      }

      /// <summary>
      /// Contains the string representation of an arrays dimensions lower bounds.
      /// </summary>
      /// <param name="arrayDimensions">the array dimensions.</param>
      /// <returns>A string in the form <c>[0,0,0]</c> for single dimension arrays.
      /// For arrays with an offset greater 0, the format will be <c>[2,2,2]</c>.</returns>
      public static String GetLowerBoundsString(this IEnumerable<DiagnosticArrayDimension> arrayDimensions)
      {
         // The ArrayDimensions string may look like this:
         // [3,5,6] for 3 "normal" dimensions, starting at 0
         // or inside a bit array like this: [3..2,5..2,6..2] starting at 2
         // as we want to have a "[]" in every case, we start with that:
         String arrayDimensionsString = "[";

         Boolean firstDimension = true;
         foreach (DiagnosticArrayDimension dimension in arrayDimensions)
         {
            if (firstDimension)
            {
               firstDimension = false;
            }
            else
            {
               arrayDimensionsString += ",";
            }
            // Example: offsets 0, 2 give "[0,2]".
            arrayDimensionsString += dimension.Offset.ToString();
         }
         arrayDimensionsString += "]";

         return arrayDimensionsString;
      }

      /// <summary>
      /// Contains the string representation of an arrays dimensions upper bounds.
      /// </summary>
      /// <param name="arrayDimensions">the array dimensions.</param>
      /// <returns>A string in the form <c>[3,5,6]</c> for single dimension arrays.
      /// For arrays with an offset greater 0, the format will be <c>[2,2,2]</c>.</returns>
      public static String GetUpperBoundsString(this IEnumerable<DiagnosticArrayDimension> arrayDimensions)
      {
         // The ArrayDimensions string may look like this:
         // [3,5,6] for 3 "normal" dimensions, starting at 0
         // or inside a bit array like this: [3..2,5..2,6..2] starting at 2
         // as we want to have a "[]" in every case, we start with that:
         String arrayDimensionsString = "[";

         Boolean firstDimension = true;
         foreach (DiagnosticArrayDimension dimension in arrayDimensions)
         {
            if (firstDimension)
            {
               firstDimension = false;
            }
            else
            {
               arrayDimensionsString += ",";
            }
            // This is offset plus length, the first index past the dimension: {Offset 2, Length 3}
            // gives 5 and {Offset 0, Length 3} gives 3.
            arrayDimensionsString += (dimension.Length + dimension.Offset).ToString();
         }
         arrayDimensionsString += "]";

         return arrayDimensionsString;
      }
   }
}
