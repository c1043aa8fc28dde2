using System;
using System.Diagnostics;

namespace MelveLor.PDB
{
   /// <summary>
   /// Timing output of the studio's debug build: a measure that starts writes its text, the one
   /// that ends it writes its text with the time since the start.
   /// </summary>
   public static class DebugService
   {
      [ThreadStatic]
      private static Stopwatch _watch;

      public static void TimeMeasure(string text, bool start)
      {
         if (start || _watch == null)
         {
            _watch = Stopwatch.StartNew();
            Debug.WriteLine(text);
         }
         else
         {
            Debug.WriteLine(text + " (" + _watch.ElapsedMilliseconds + " ms)");
         }
      }
   }
}
