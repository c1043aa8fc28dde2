/*
 * Enumerations with fixed numeric values for alarm, logging and recipe file settings, archive
 * modes, client event masks, window styles and server components. The explicit values keep each
 * member's number stable regardless of declaration order. The two [Flags] enums hold single-bit
 * members that can be combined with bitwise OR.
 */
using System;
using MelveLor.PDB.Collections;
using MelveLor.PDB.Development.PropertyPages.PropertyObjects;

namespace MelveLor.PDB.Development.PropertyPages.PropertyObjects
{
    /// <summary>
    /// AlarmFileFormats and LoggingFileFormats have identical members and values, as do the two
    /// file mode enums and the two change event enums.
    /// </summary>
    public enum AlarmFileFormats
    {
        Access2000Databases = 0x00,
        SQLServer = 0x01
    }

    public enum AlarmFileModes
    {
        Save = 0x00,
        Fast = 0x01
    }

    public enum AuthorizationModes
    {
        LevelOrientated = 0x00,
        RightOrientated = 0x01
    }

    public enum AlarmFileChangeEvents
    {
        Days = 0x00,
        Weeks = 0x01,
        Months = 0x02,
        Years = 0x03,
        Trigger = 0x04,
        Never = 0x05
    }

    public enum FileFormat
    {
        XML = 0x00,
        Binary = 0x01
    }

    public enum LoggingFileFormats
    {
        Access2000Databases = 0x00,
        SQLServer = 0x01
    }

    public enum LoggingFileModes
    {
        Save = 0x00,
        Fast = 0x01
    }

    public enum LoggingFileChangeEvents
    {
        Days = 0x00,
        Weeks = 0x01,
        Months = 0x02,
        Years = 0x03,
        Trigger = 0x04,
        Never = 0x05
    }

    public enum RecipeFileModes
    {
        XML = 0x00,
        AccessDB = 0x01
    }

    public enum ArchiveMode
    {
        Sequential = 0x00,
        CircularBuffer = 0x01,
        InLogBook = 0x02
    }

    /// <summary>
    /// Error bits occupy the low 16 bits, and each Event bit is its Error counterpart shifted left
    /// by 16; for example, Error_Alarm 0x80 becomes Event_Alarm 0x800000.
    /// </summary>
    [Flags]
    public enum ClientEvents
    {
        Error_DataAccess = 0x00000001,
        Error_UserManagement = 0x00000002,
        Error_System = 0x00000004,
        Error_Communication = 0x00000008,
        Error_Project = 0x00000010,
        Error_LanguageSwitching = 0x00000020,
        Error_Trend = 0x00000040,
        Error_Alarm = 0x00000080,
        Error_Recipe = 0x00000100,
        Error_Redundancy = 0x00000200,
        Error_Logging = 0x00000400,
        Error_Forms = 0x00000800,
        Error_Drivers = 0x00001000,
        Event_DataAccess = 0x00010000,
        Event_UserManagement = 0x00020000,
        Event_System = 0x00040000,
        Event_Communication = 0x00080000,
        Event_Project = 0x00100000,
        Event_LanguageSwitching = 0x00200000,
        Event_Trend = 0x00400000,
        Event_Alarm = 0x00800000,
        Event_Recipe = 0x01000000,
        Event_Redundancy = 0x02000000,
        Event_Logging = 0x04000000,
        Event_Forms = 0x08000000,
        Event_Drivers = 0x10000000,
    }

    /// <summary>
    /// Not a flags type, so the values from 0 to 4 are mutually exclusive choices.
    /// </summary>
    public enum WindowStyles
    {
        NotVisible = 0x00,
        IKON = 0x01,
        Visible = 0x02,
        Debug = 0x03,
        ManualDriverStartup = 0x04
    }

    /// <summary>
    /// Each member is one bit, so for example Alarm | Trend gives 0x41.
    /// </summary>
    [Flags]
    public enum ServerComponents
    {
        Alarm = 0x00000001,
        Kernel = 0x00000002,
        Language = 0x00000004,
        Logbook = 0x00000008,
        Recipe = 0x00000010,
        Supervision = 0x00000020,
        Trend = 0x00000040,
        Usermanager = 0x00000080,
        Redundance = 0x00000100
    }
}
