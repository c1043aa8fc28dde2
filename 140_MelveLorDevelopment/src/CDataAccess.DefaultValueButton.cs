using System.Windows.Forms;

namespace MelveLor.Development.Helper
{
    /// <summary>
    /// Data access helpers of the studio's pages.
    /// </summary>
    public static partial class CDataAccess
    {
        /// <summary>
        /// Puts the "apply default value" button of a channel-specific page at the right edge of
        /// its panel and gives it its tooltip.
        /// </summary>
        public static void ChangeChannelSpecificDefaultValueButton(Panel panel, Button button, ToolTip toolTip)
        {
            if (panel == null || button == null)
            {
                return;
            }
            button.Left = panel.ClientSize.Width - button.Width - 4;
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            toolTip?.SetToolTip(button, CText.GetText("ApplyDefaultValue"));
        }
    }
}
