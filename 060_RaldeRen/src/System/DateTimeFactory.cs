/*
 * Declares a FromBinary forwarder that is marked obsolete as an error, so any call to it fails to
 * compile and points to DateTime.FromBinary.
 */
using System.Diagnostics.CodeAnalysis;

namespace System;

public static class DateTimeFactory
{
    [SuppressMessage("Naming", "CA1716:Identifiers should not match keywords", Justification = "by design")]
    [Obsolete("You must use DateTime.FromBinary directly!", true)]
    public static DateTime FromBinary(long dateData)
    {
        return DateTime.FromBinary(dateData);
    }
}
