/*
 * Runtime server diagnostics UI. The factory may return null for a project. The UI lists page
 * names, localizes them for a culture, fetches pages by name, or shows a window.
 */
using RaldeRen.Communication;
using RaldeRen.Communication.Authorization;
using RaldeRen.RuntimeManagement;

namespace RaldeRen.Runtime
{
    public interface IRuntimeServerUI
    {
        string[] GetDiagnosticPageNames();

        string GetLocalizedPageName(string loaclizableName, System.Globalization.CultureInfo culture);

        object? GetDiagnosticPage(string name);

        void ShowDiagnosticWindow();
    }

    public interface IRuntimeServerUIFactory
    {
        IRuntimeServerUI? Create(RemServerRuntimeProject projectInfo, ChannelClient channelClient, RemClientInformation clientInfo);
    }
}
