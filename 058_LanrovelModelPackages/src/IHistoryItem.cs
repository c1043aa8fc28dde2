/*
 * One dated text entry, as listed in a package history.
 */
using System;

namespace Lanrovel.Model.Packages
{
    public interface IHistoryItem
    {
        DateTime DateTime { get; }
        string Text { get; }
    }
}
