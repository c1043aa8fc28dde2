using System.Globalization;
using System.IO;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Reads the historical logbook file that the controller's LEM exports.
    /// </summary>
    public interface ILogbookReader
    {
        ILogbook Logbook { get; }

        /// <summary>Number of entries the controller holds, as written in the file.</summary>
        uint NumberOfLogbookEntries { get; }

        CultureInfo SetCultureInfo(CultureInfo cultureInfo);

        IResult ReadLogFile(Stream stream);
    }
}
