/*
 * Declares the shared vocabulary for notifying and logging: severity enums, answer kinds, an event
 * delegate and the INotification contract, whose implementers expose a log file name and verbosity
 * switch, show messages, ask questions and journalize exceptions or typed messages.
 */
using System;
using System.Windows.Forms;

namespace RaldeRen.Tools {
    public enum JournalizeType {
        Information,
        Warning,
        Error
    }

    public enum NotificationAnswerType {
        Yes,
        No,
        Cancel
    }

    public delegate void NotifyEventHandler (Object sender, NotifyEventArgs e);

    public enum NotifyType {
        Information,
        Warning,
        Error
    }

    public interface INotification {
        string LogFileName {
            get;
        }

        bool Verbose {
            get;
            set;
        }

        void ClearLog ();

        void Notify (NotifyType type, string message);

        void Notify (NotifyType type, string message, bool showLogFileHint);

        /// <summary>
        /// Callers pass any number of answers through params, including none at all.
        /// </summary>
        NotificationAnswer Ask (NotificationMessage message, params NotificationAnswer[] answers);

        NotificationAnswer Ask (NotifyType type, NotificationMessage message, params NotificationAnswer[] answers);

        void Journalize (string message, Exception exception);

        void Journalize (JournalizeType type, string message);
    }
}
