using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// A caption with a horizontal line under it that splits a property page into groups.
    /// </summary>
    public class Seperator : Label
    {
        public Seperator()
        {
            AutoSize = false;
            Height = 16;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size textSize = TextRenderer.MeasureText(Text ?? string.Empty, Font);
            int y = Height / 2;
            int x = string.IsNullOrEmpty(Text) ? 0 : textSize.Width + 4;
            if (x < Width)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, x, y, Width, y);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, x, y + 1, Width, y + 1);
            }
        }
    }
}
