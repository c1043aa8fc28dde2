using System;
using Lanrovel.Model.Packages;

namespace Lanrovel.Implementations.Packages.Model
{
    /// <summary>
    /// One dated entry of a package history.
    /// </summary>
    internal class HistoryItem : IHistoryItem
    {
        public HistoryItem(DateTime dateTime, string text)
        {
            DateTime = dateTime;
            Text = text;
        }

        public DateTime DateTime { get; }

        public string Text { get; }
    }
}
