/*
 * Shows a modal WPF dialog for notifications and questions, owned by the application's main
 * window. Each static entry point builds a new window and fills in the message, title and a system
 * icon. SetButtons then fills up to three buttons before the call blocks in ShowDialog; a click
 * stores its answer in the instance field and closes the window. The Ask methods then fall back to
 * the cancel answer when no button was used and run the chosen answer's Action. LogFileName and
 * HelpFileName are static, so callers set them before showing a dialog.
 */
using System.Linq;

namespace RaldeRen.Tools
{
    /// <summary>
    ///   Interaktionslogik für MessageBox.xaml
    /// </summary>
    public partial class MessageBox : System.Windows.Window
    {
        public static string LogFileName;
        public static string HelpFileName;

        #region Dll-Import

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowLong(System.IntPtr hwnd, int index);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(System.IntPtr hwnd, int index, int newStyle);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern System.IntPtr SendMessage(System.IntPtr hwnd, uint msg, int wParam, System.IntPtr lParam);

        const int GWL_EXSTYLE = (-20);
        const int WS_EX_DLGMODALFRAME = 0x01;
        const uint WM_SETICON = 0x0080;
        const int ICON_SMALL = 0;
        const int ICON_BIG = 1;

        #endregion

        private MessageBox()
        {
            InitializeComponent();

            // Owner für die Fehlermeldung setzen, damit der Fenster Icon angezeigt wird.
            Owner = System.Windows.Application.Current.MainWindow;
        }

        /// <summary>
        /// Stays Empty unless Button_Click runs, which is how the Ask methods detect a window
        /// closed without a button.
        /// </summary>
        private NotificationAnswer answer = NotificationAnswer.Empty;

        /// <summary>
        /// Always shows the question icon and hides the log file link. If no button set the answer,
        /// the first answer marked IsCancel is taken, or a default-valued one when none is; its
        /// Action, if set, runs after the dialog has closed.
        /// </summary>
        public static NotificationAnswer Ask(NotificationMessage message, params NotificationAnswer[] answers)
        {
            var win = new MessageBox();
            win.lblMessage.Text = message.Text;
            win.Title = message.Caption;
            var icon = System.Drawing.SystemIcons.Question;
            win.icon.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            win.lblLogFile.Visibility = System.Windows.Visibility.Collapsed;
            win.SetButtons(answers);
            win.ShowDialog();
            // Equals on this struct compares all field values, so any answer without text, flags
            // or action counts as Empty.
            if (win.answer.Equals(NotificationAnswer.Empty))
            {
                win.answer = answers.FirstOrDefault(a => a.IsCancel);
            }
            if (win.answer.Action != null) { win.answer.Action(); }
            return win.answer;
        }

        /// <summary>
        /// Works like the question overload, but with an icon chosen from type; unknown types get
        /// the Hand icon. When message.ShowLogFileHint is set, the localized hint is appended to
        /// the text and the log file name goes into the link.
        /// </summary>
        public static NotificationAnswer Ask(NotifyType type, NotificationMessage message, params NotificationAnswer[] answers)
        {
            var win = new MessageBox();
            var text = message.Text;
            if (message.ShowLogFileHint)
            {
                text += RaldeRen.Localization.TextRes.GetText("MsgLogFileHint");
                ((win.lnkLogFile.Inlines.FirstInline) as System.Windows.Documents.Run).Text = LogFileName;
            }
            else
            {
                win.lblLogFile.Visibility = System.Windows.Visibility.Collapsed;
            }
            win.lblMessage.Text = text;
            win.Title = message.Caption;
            System.Drawing.Icon icon;
            switch (type)
            {
                case NotifyType.Information:
                    icon = System.Drawing.SystemIcons.Information;
                    break;
                case NotifyType.Warning:
                    icon = System.Drawing.SystemIcons.Warning;
                    break;
                case NotifyType.Error:
                    icon = System.Drawing.SystemIcons.Error;
                    break;
                default:
                    icon = System.Drawing.SystemIcons.Hand;
                    break;
            }
            win.icon.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            win.SetButtons(answers);
            win.ShowDialog();
            if (win.answer.Equals(NotificationAnswer.Empty))
            {
                win.answer = answers.FirstOrDefault(a => a.IsCancel);
            }
            if (win.answer.Action != null) { win.answer.Action(); }
            return win.answer;
        }

        /// <summary>
        /// Shows a one-button OK dialog titled with the localized program name; unlike Ask it
        /// returns nothing and runs no Action.
        /// </summary>
        public static void Notify(NotifyType type, string message, bool showLogFileHint = false)
        {
            var win = new MessageBox();
            if (showLogFileHint)
            {
                message += RaldeRen.Localization.TextRes.GetText("MsgLogFileHint");
                ((win.lnkLogFile.Inlines.FirstInline) as System.Windows.Documents.Run).Text = LogFileName;
            }
            else
            {
                win.lblLogFile.Visibility = System.Windows.Visibility.Collapsed;
            }
            win.lblMessage.Text = message;
            win.Title = RaldeRen.Localization.TextRes.GetText("ProgramName");
            System.Drawing.Icon icon;
            switch (type)
            {
                case NotifyType.Information:
                    icon = System.Drawing.SystemIcons.Information;
                    break;
                case NotifyType.Warning:
                    icon = System.Drawing.SystemIcons.Warning;
                    break;
                case NotifyType.Error:
                    icon = System.Drawing.SystemIcons.Error;
                    break;
                default:
                    icon = System.Drawing.SystemIcons.Hand;
                    break;
            }
            win.icon.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            win.SetButtons(new NotificationAnswer[] { NotificationAnswer.OK });
            win.ShowDialog();
        }

        /// <summary>
        /// Expects pnlButtons to hold at least three Button children. The first answers.Length of
        /// them get an answer's text, tooltip and flags, answers beyond three are ignored, and
        /// unused buttons are collapsed. Tag keeps the answer for Button_Click.
        /// </summary>
        private void SetButtons(NotificationAnswer[] answers)
        {
            for (int i = 0; i < 3; i++)
            {
                var btn = pnlButtons.Children[i] as System.Windows.Controls.Button;
                if (i < answers.Length)
                {
                    var answer = answers[i];
                    btn.Tag = answer;
                    btn.Content = answer.Text;
                    btn.ToolTip = answer.Description;
                    btn.Tag = answer;
                    // Each window sets up its buttons once, so the flags are only set here;
                    // IsCancel lets Escape and IsDefault lets Enter pick the button.
                    if (answer.IsCancel)
                    {
                        btn.IsCancel = true;
                    }
                    if (answer.IsDefault)
                    {
                        btn.IsDefault = true;
                    }
                }
                else
                {
                    btn.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Tag holds a copy of the answer struct set by SetButtons; storing it before closing lets
        /// the waiting Ask read it once ShowDialog returns.
        /// </summary>
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var btn = sender as System.Windows.Controls.Button;
            answer = (NotificationAnswer)btn.Tag;
            Close();
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Opens Explorer with the log file selected; the quotes keep a path containing spaces
            // as one argument.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("Explorer.exe", "/select,\"" + LogFileName + "\""));
        }

        /// <summary>
        /// Once the native window exists, adds the dialog-frame extended style and sets both the
        /// small and big window icons to none, so the title bar shows no icon.
        /// </summary>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            int style = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, style | WS_EX_DLGMODALFRAME);
            SendMessage(hwnd, WM_SETICON, ICON_SMALL, System.IntPtr.Zero);
            SendMessage(hwnd, WM_SETICON, ICON_BIG, System.IntPtr.Zero);
        }

        /// <summary>
        ///   Wird bei Tastendruck ausgeführt.
        /// </summary>
        /// <param name="e">Das Ereignis mit den Tastenkombi-Informationen.</param>
        protected override void OnPreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            // Ctrl-C bei Kasterln
            if (e.Key == System.Windows.Input.Key.C && e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                // Builds a plain-text copy framed by lines of 27 dashes. It holds the title, the
                // message and the captions of visible buttons separated by three spaces, plus the
                // log file name when its link is shown.
                var str = new System.Text.StringBuilder();
                str.Append('-', 27);
                str.AppendLine();
                str.AppendLine(Title);
                str.Append('-', 27);
                str.AppendLine();
                str.AppendLine(lblMessage.Text);
                str.Append('-', 27);
                str.AppendLine();
                foreach (System.Windows.Controls.Button btn in pnlButtons.Children)
                {
                    if (btn.Visibility == System.Windows.Visibility.Visible)
                    {
                        str.AppendFormat(string.Format("{0}   ", btn.Content));
                    }
                }
                if (lblLogFile.Visibility == System.Windows.Visibility.Visible)
                {
                    str.AppendFormat(LogFileName);
                }
                str.AppendLine();
                str.Append('-', 27);
                str.AppendLine();

                System.Windows.Clipboard.SetText(str.ToString());
            }

            base.OnPreviewKeyUp(e);
        }
    }

}
