using System;
using System.Runtime.InteropServices;

namespace MelveLor.Development.Helper
{
    /// <summary>
    /// Conversions between the stored forms of a variable's data type and access right and the
    /// numbers the editors show: data types are stored by their VARTYPE name ("VT_I2"), access
    /// rights as "R", "W" or "R/W" (1, 2, 3).
    /// </summary>
    public static partial class CDataAccess
    {
        private static readonly string[] AccessNames = { "", "R", "W", "R/W" };

        /// <summary>
        /// The VARTYPE number of a type name; 0 (VT_EMPTY) for a name that is none.
        /// </summary>
        public static int GetDataType(string dataType)
        {
            VarEnum type;
            if (!string.IsNullOrEmpty(dataType) && dataType.StartsWith("VT_", StringComparison.Ordinal) &&
                Enum.TryParse(dataType, false, out type))
            {
                return (int)type;
            }
            return (int)VarEnum.VT_EMPTY;
        }

        /// <summary>
        /// The type name of a VARTYPE number.
        /// </summary>
        public static string GetDataType(int dataType)
        {
            return ((VarEnum)dataType).ToString();
        }

        /// <summary>
        /// The access right number of its stored form; 0 for an unknown one.
        /// </summary>
        public static int GetAccessRight(string access)
        {
            int index = Array.IndexOf(AccessNames, access ?? "");
            return index < 0 ? 0 : index;
        }

        /// <summary>
        /// The stored form of an access right number; "" for an unknown one.
        /// </summary>
        public static string GetAccessRight(int access)
        {
            return access > 0 && access < AccessNames.Length ? AccessNames[access] : "";
        }
    }
}
