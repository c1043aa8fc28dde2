using FAST.UI.Logbook.Contracts;

namespace FAST.UI.Logbook
{
    /// <summary>
    /// The error description provider that the FAST UI host (028 Aggregator) registers beside the
    /// logbook reader and parser. No part of the tree calls a member of it.
    /// </summary>
    public class ErrorDescriptionProvider : IErrorDescriptionProvider
    {
    }
}
