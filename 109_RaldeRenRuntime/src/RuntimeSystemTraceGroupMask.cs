namespace RaldeRen.Runtime
{
   /// <summary>
   /// The runtime-wide system trace group bits that the server modules' trace group enums reuse:
   /// SystemTraceGroupN is bit N-1.
   /// </summary>
   public static class RuntimeSystemTraceGroupMask
   {
      public const uint SystemTraceGroup1 = 1u << 0;
      public const uint SystemTraceGroup8 = 1u << 7;
      public const uint SystemTraceGroup11 = 1u << 10;
      public const uint SystemTraceGroup12 = 1u << 11;
      public const uint SystemTraceGroup13 = 1u << 12;
      public const uint SystemTraceGroup17 = 1u << 16;
      public const uint SystemTraceGroup18 = 1u << 17;
      public const uint SystemTraceGroup19 = 1u << 18;
   }
}
