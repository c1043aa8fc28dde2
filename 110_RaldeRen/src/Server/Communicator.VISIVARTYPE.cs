namespace RaldeRen.Server;

public partial class Communicator
{
   /// <summary>
   /// Type tag in the first four bytes of a VISIVARIANT (see VISIVARIANT2Object and
   /// ClearVISIVARIANT); the payload follows at byte 8. VISIVAR_NULL (0) marks an empty or
   /// cleared value. The codes follow the VARIANT type numbers where one exists.
   /// </summary>
   private enum VISIVARTYPE : uint
   {
      VISIVAR_NULL = 0,
      VISIVAR_I2 = 2,
      VISIVAR_I4 = 3,
      VISIVAR_R4 = 4,
      VISIVAR_R8 = 5,
      VISIVAR_DATETIME = 7,
      VISIVAR_BOOL = 11,
      VISIVAR_VARIANT = 12,
      VISIVAR_I1 = 16,
      VISIVAR_UI1 = 17,
      VISIVAR_UI2 = 18,
      VISIVAR_UI4 = 19,
      VISIVAR_UN = 23,
      VISIVAR_ASTR = 30,
      VISIVAR_WSTR = 31,
      VISIVAR_UIDATETIME = 64,
      VISIVAR_ARRAY = 0x2000,
   }
}
