using System.Collections.Generic;
using RaldeRen.Runtime.LanguageServer;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Reads the controller's historical logbook into entries with their error texts.
    /// </summary>
    public interface ILogbookService
    {
        List<ILogbookEntry> Logbook { get; set; }

        uint NumberOfLogbookEntries { get; set; }

        ILXDService LXDService { get; set; }

        void Init();

        IList<ILogbookEntry> GetLogbook(IDictionary<string, string> lxdErrorDictionary, ILanguageServer languageServer);
    }
}
