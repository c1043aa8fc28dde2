/*
 * Lists the system browsers and keeps track of a default and a selected browser. It opens URLs
 * either in a given browser or without naming one, and can close.
 */
using System.Collections.ObjectModel;
using SybeRen.Web.Shared;

namespace SybeRen.Web.BrowserService
{
    public interface IBrowserService
    {
        ObservableCollection<IBrowser> SystemBrowsers { get; }

        void Browse(string url);

        void Browse(IBrowser browser, string url);

        void Close();

        IBrowser DefaultBrowser { get; set; }

        IBrowser SelectedBrowser { get; set;}

    }
}
