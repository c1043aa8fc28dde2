using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Serializable class holding the result of a dialog.
    /// </summary>
    [Serializable]
    public class BrowserDialogResult
    {
        /// <summary>
        /// Defaults to DialogResult.None, which is 0; both strings start empty rather than null.
        /// </summary>
        public System.Windows.Forms.DialogResult DialogResult;
        public string InitInfo = string.Empty;
        public string Description = string.Empty;
    }
}
