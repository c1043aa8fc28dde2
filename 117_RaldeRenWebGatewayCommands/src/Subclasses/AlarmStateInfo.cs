namespace RaldeRen.WebGateway.Commands.Subclasses
{
    /// <summary>
    /// State info of an alarm, i.e. which colour the alarm uses.
    /// </summary>
    public class AlarmStateInfo
    {
        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>The color of the back.</value>
        public string BackColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the fore.
        /// </summary>
        /// <value>The color of the fore.</value>
        public string ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the localizable text.
        /// </summary>
        /// <value>The localizable text.</value>
        public string LocalizableText { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string Tag { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }
    }
}
