namespace RaldeRen.SystemLogging
{
    /// <summary>
    /// Text constants of the system logging events that are not written inline at the event.
    /// </summary>
    internal static class Texts
    {
        internal static class System
        {
            internal static class UserAdministration2
            {
                internal static class UserGroupChanged
                {
                    internal const string InvalidateAfterFailedLogOns = "Benutzergruppe geändert - Name: @name@, Sperre nach fehlgeschlagenen Anmeldungen: @currentValue@";
                }
            }
        }
    }
}
