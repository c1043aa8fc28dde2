namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Error description provider of the logbook, registered by the FAST UI host (028 Aggregator).
    /// No part of the tree calls a member of it, so it declares none.
    /// </summary>
    public interface IErrorDescriptionProvider
    {
    }
}
