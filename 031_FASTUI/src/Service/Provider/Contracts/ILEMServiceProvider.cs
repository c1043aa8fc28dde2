using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Resources;
using System.Collections;
using System.Xml.Linq;

using FAST.UI.LEM.Contracts;

namespace FAST.UI.Service.Provider.Contracts
{
    /// <summary>
    /// Provides current alarms and the historical logbook, along with the LXD text data and the
    /// group lookup tables used to show them.
    /// </summary>
    public interface ILEMServiceProvider
    {
        IList<XElement> LXDList { get; set; }
        ILEM LEMCurrentAlarms { get; set; }
        byte[] LEMHistoricalLogbook { get; set; }
        string LEMHistoricalLogbookFileName { get; }
        string LEMHistoricalLogbookFileDirectory { get; }
        string LXDFileName { get; }
        string LXDFileDirectory { get; }
        Dictionary<string, string> ErrorDictionary { get; set; }
        Dictionary<string, string> LogbookTargetGroupsDictionary { get; set; }
        /// <summary>
        /// Maps target group names to numbers.
        /// </summary>
        Dictionary<string, int> LanrovelTargetGroupMapping { get; set; }

        #region Methoden
        Task<bool> Init();

        /// <summary>
        /// Event handler for CurrentAlarmsChanged
        /// </summary>
        bool LEMCurrentAlarmsChangedFunction(String xml);

        event EventHandler<LEMCurrentAlarmsChangedEventArgs> LEMCurrentAlarmsChanged;
        /// <summary>
        /// Gets Current Alarms list. This function also triggers the LEMCurrentAlarmsChanged event.
        /// </summary>
        ILEM GetLEMCurrentAlarms(String path);
        /// <summary>
        /// Gets Current Alarms list directly
        /// </summary>
        ILEM GetLEMCurrentAlarmsDirect(String xml);

        /// <summary>
        /// Event handller for LEMHistoricalLogbookChanged
        /// </summary>
        event EventHandler<LEMHistoricalLogbookChangedEventArgs> LEMHistoricalLogbookChanged;
        /// <summary>
        /// Returns the raw logbook bytes read from the given path.
        /// </summary>
        byte[] GetLEMHistoricalLogbook(string path);
        /// <summary>
        /// Request to the Lanrovel Runtime to update the Historical Logbook
        /// </summary>
        int UpdateLEMHistoricalLogbook();
        /// <summary>
        /// Request to the Lanrovel Runtime to delete the Historical Logbook
        /// </summary>
        int DeleteLEMHistoricalLogbook();
        /// <summary>
        /// Request to the Lanrovel Runtime to reset all current alarms
        /// </summary>
        int RequestResetCurrentAlarms();
        /// <summary>
        /// Deletes the historical logbook file
        /// </summary>
        int DeleteLEMHistoricalLogbookFile(); 
        #endregion
        /// <summary>
        /// Flag showing whether the LEM service is active.
        /// </summary>
        bool LEMServiceActive { get; set; }
    }
}
