using System.Collections.Generic;

namespace EASY.UI.ThemeEditor
{
    /// <summary>
    /// The part of the web client's appsettings JSON that JSONHelper.FillAppSettings reads and
    /// merges back; keys not named here are kept from the file by the merge.
    /// </summary>
    public class AppSettings
    {
        public class Rootobject
        {
            public int WebSocketPort { get; set; }
            public string WebSocketUriParameter { get; set; }
            public UI UI { get; set; }
        }

        public class UI
        {
            public List<string> Themes { get; set; }
            public string RunTimeTheme { get; set; }
            public string DesignTimeTheme { get; set; }
        }
    }
}
