/*
 * Shows a colour as the button's background. A click opens a full colour dialog preset to the
 * current colour, and confirming it assigns Value, which raises ColorChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelveLor.Development
{
    /// <summary>
    /// A button that shows a colour and lets the user choose another in the colour dialog.
    /// </summary>
    public class ColorPicker : Button
    {
        private Color color = Color.Black;

        public event EventHandler ColorChanged;

        public Color Value
        {
            get { return color; }
            set
            {
                // Raises ColorChanged only on an actual change, so confirming the dialog with the
                // same colour raises nothing.
                if (color != value)
                {
                    color = value;
                    BackColor = value;
                    ColorChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Click handlers run before the dialog opens.
            base.OnClick(e);
            using (ColorDialog dialog = new ColorDialog { Color = color, FullOpen = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Value = dialog.Color;
                }
            }
        }
    }
}
