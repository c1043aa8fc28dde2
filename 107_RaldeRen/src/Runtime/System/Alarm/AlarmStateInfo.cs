using RaldeRen.Runtime.System.Helper;

namespace RaldeRen.Runtime.System.Alarm
{
	/// <summary> Holds info about an alarm's state (colors, text(source)). </summary>
	public class AlarmStateInfo
	{
		/// <summary> Gets the background color (red by default). </summary>
		public Color BackColor { get; } = Colors.Red;
		/// <summary> Gets the foreground color (white by default). </summary>
		public Color ForeColor { get; } = Colors.White;
		/// <summary> Initializes a new instance of the AlarmStateInfo class. </summary>
		public AlarmStateInfo() { }
		/// <summary> Initializes a new instance of the AlarmStateInfo class. </summary>
		public AlarmStateInfo(string stateText, string locStateText, Color foreColor, Color backColor)
		{
			// The parameterless constructor leaves Text and LocalizableText null and keeps the red
			// background and white foreground. This constructor overrides both colors, and the
			// argument order is fore before back.
			this.Text = stateText;
			this.LocalizableText = locStateText;
			this.BackColor = backColor;
			this.ForeColor = foreColor;
		}
		/// <summary> Gets the StateText. </summary>
		public string LocalizableText { get; }
		/// <summary> Gets the StateText. </summary>
		public string Text { get; }
		/// <summary> Gets or sets an object for additional context information. </summary>
		public object Tag { get; set; }
	}
}
