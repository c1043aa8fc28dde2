/*
 * Declares the data passed between notification senders and the dialogs or loggers behind
 * INotification. It covers event arguments for journal messages, answer choices with optional
 * actions, and message text with a caption and a log file hint.
 */
namespace RaldeRen.Tools
{
    public class NotifyEventArgs : System.EventArgs
    {
        public NotifyEventArgs(JournalizeType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
        }

        public JournalizeType MessageType { get; set; }

        public string Message { get; set; }
    }

    public struct NotificationAnswer
    {
        /// <summary>
        /// Equal field by field to default(NotificationAnswer), which MessageBox.Ask compares
        /// against to detect that no button was clicked.
        /// </summary>
        public static NotificationAnswer Empty = new NotificationAnswer();

        /// <summary>
        /// The preset texts are looked up once, when the static fields are initialized. Yes reacts
        /// to Enter, No to Escape and OK to both, through the IsDefault and IsCancel flags.
        /// </summary>
        public static NotificationAnswer Yes = new NotificationAnswer
        {
            Text = RaldeRen.Localization.TextRes.GetText("ansYes"),
            IsDefault = true
        };

        public static NotificationAnswer No = new NotificationAnswer
        {
            Text = RaldeRen.Localization.TextRes.GetText("ansNo"),
            IsCancel = true
        };

        public static NotificationAnswer OK = new NotificationAnswer
        {
            Text = RaldeRen.Localization.TextRes.GetText("ansOK"),
            IsDefault = true,
            IsCancel = true
        };

        public string Text { get; set; }

        public string Description { get; set; }

        public bool IsDefault { get; set; }

        public bool IsCancel { get; set; }

        public System.Action Action { get; set; }
    }

    public struct NotificationMessage
    {
        public NotificationMessage(string text, string caption)
        {
            Text = text;
            Caption = caption;
            ShowLogFileHint = false;
        }

        public NotificationMessage(string text, string caption, bool showLogFileHint)
        {
            Text = text;
            Caption = caption;
            ShowLogFileHint = showLogFileHint;
        }

        public string Caption { get; set; }

        public string Text { get; set; }

        public bool ShowLogFileHint { get; set; }
    }

}
