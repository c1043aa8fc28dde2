using System.Collections.Generic;
using System.Threading.Tasks;
using FAST.UI.LMH.Contracts;
using FAST.UI.Logbook.Contracts;

namespace FAST.UI.LEM;

/// <summary>
/// Contract for logbook filtering and paging. InstanceId is shared state, so callers should set it
/// before reading or writing filter options.
/// </summary>
public interface ILEMServiceLogbookFilterOptions
{
    /// <summary>
    ///     Property to access LMH-Application-Component-InstanceId.
    /// </summary>
    string InstanceId { get; set; }

    /// <summary>
    ///     Reads the LEM-Logbook-filter option variable 'lanrovelLoggbookFilterOptions' from S3 and returns the content.
    /// </summary>
    /// <returns>S3 variable 'lanrovelLoggbookFilterOptions'.</returns>
    string ReadLEMLogbookFilterOptions();

    /// <summary>
    ///     Writes the variable 'lanrovelLoggbookFilterOptions' to S3 .
    /// </summary>
    /// <param name="lemLogbookFilterOptions">LMH-Application-View-Component for which to create a filter options JSON.</param>
    /// <returns>'true', if successful, otherwise 'false'.</returns>
    Task<bool> WriteLEMLogbookFilterOptions(string lemLogbookFilterOptions);

    /// <summary>
    ///     Sets the <see cref="ILogbookFilterOptions.PageNumber" /> property.
    /// </summary>
    /// <param name="pageNumber">Requested new page number.</param>
    /// <param name="logbookFilterOptions">Logbook-filter-Options which to set.</param>
    /// <returns>New logbook-filter-options.</returns>
    ILogbookFilterOptions SetLogbookFilterOptionsPageNumber(int pageNumber, ILogbookFilterOptions logbookFilterOptions);

    /// <summary>
    ///     Initial logbook-filter-options with <see cref="ILogbookFilterOptions.Type" />
    ///     and <see cref="ILogbookFilterOptions.PageNumber" /> set..
    /// </summary>
    /// <returns>New logbook-filter-options.</returns>
    ILogbookFilterOptions SetLogbookFilterOptionsInitial();

    /// <summary>
    ///     Gets LMH-application-view-component by 'instanceId' from <see cref="ILMHApplicationViewComponent" />
    /// </summary>
    /// <param name="component">LMH-application-view-component.</param>
    /// <param name="instanceId">InstadeId to look for on component or children of component.</param>
    /// <param name="startFillChildComponents">
    ///     Fill child components with
    ///     LMHApplicationViewComponent-object.
    /// </param>
    /// <param name="instanceIdParents">List of instanceIds above component. Will not respect start instanceId.</param>
    ILMHApplicationViewComponent GetNode(ILMHApplicationViewComponent? component, string instanceId, bool startFillChildComponents, ref List<string> instanceIdParents);

    /// <summary>
    ///     Filter logbook.
    /// </summary>
    /// <param name="lemLogbookEntries">Logbook to filter.</param>
    /// <param name="lemFilteredLogbookEntries">Filtered logbook in which to add filtered logbook-entries.</param>
    /// <param name="logbookFilterOptions">Logbook-Filter-Options</param>
    /// <returns>List of filtered logbook-entries</returns>
    IList<ILogbookEntry> GetFilteredLogbook(IEnumerable<ILogbookEntry> lemLogbookEntries, IList<ILogbookEntry> lemFilteredLogbookEntries, ILogbookFilterOptions logbookFilterOptions);

    /// <summary>
    ///     Gets selection of filtered logbook.
    /// </summary>
    /// <param name="lemLogbookEntries">Unfiltered logbook to get selection from.</param>
    /// <param name="lemFilteredLogbookEntries">Filtered logbook to get selection from.</param>
    /// <param name="logbookFilterOptions">Logbook-Filter-Options</param>
    /// <returns>List of filtered logbook-entries</returns>
    IEnumerable<ILogbookEntry> GetSelectionOfFilteredLogbook(IList<ILogbookEntry> lemLogbookEntries, IList<ILogbookEntry> lemFilteredLogbookEntries, ILogbookFilterOptions logbookFilterOptions);
}
