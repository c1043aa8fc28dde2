using System;

namespace RaldeRen.Tools
{
    public delegate void NotifyEventHandler(object sender, NotifyEventArgs e);

    /// <summary>
    /// Notification target to output messages to the console or log file or GUI.
    /// </summary>
    public interface INotification
    {
		#region Properties

		string LogFileName { get; }

		bool Verbose { get; set; }

		#endregion

		#region Public Methods

		void ClearLog();

		/// <summary>
		/// Write this message to the console or log file or GUI.
		/// </summary>
		/// <param name="type">Determines the way to output this message.</param>
		/// <param name="message">The message to output.</param>
		void Notify(NotifyType type, string message);

		/// <summary>
		/// Write this message to the console or log file or GUI.
		/// </summary>
		/// <param name="type">Determines the way to output this message.</param>
		/// <param name="message">The message to output.</param>
		/// <param name="showLogFileHint">Defines if the location of the log file shall be displayed.</param>
		void Notify(NotifyType type, string message, bool showLogFileHint);

		/// <summary>
		/// answers is a params array, so callers list the offered choices inline. The overload
		/// without a NotifyType leaves the message kind unstated.
		/// </summary>
		NotificationAnswer Ask(NotificationMessage message, params NotificationAnswer[] answers);
		NotificationAnswer Ask(NotifyType type, NotificationMessage message, params NotificationAnswer[] answers);

        /// <summary>
        /// Journalize classifies entries with JournalizeType, which is separate from the NotifyType
        /// used by Notify even though both have the same three members.
        /// </summary>
        void Journalize(string message, Exception exception);
        void Journalize(JournalizeType type, string message);

		#endregion
	}
}
