using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace FAST.UI.Logbook.Contracts
{
    /// <summary>
    /// Error texts of the LXD device descriptions and the filling of their placeholders
    /// (%c %d %u %x %X %s) from the parameters of a logbook record.
    /// </summary>
    public interface ILXDService
    {
        List<XElement> LXDList { get; set; }

        string GetErrorText(string errId, IList<XElement> lxdList);

        string GetErrorText(string errId, IDictionary<string, string> lxdErrorDictionary);

        string GetString(ushort logbookItemTextListId, ILogbookParameter parameter, String placeHolder);

        string ReplaceParameters(string text, ILogbookItem logbookItem);

        String ReplaceParameters(String text, IList<ILogbookParameter> parameters, ushort textListId);
    }
}
