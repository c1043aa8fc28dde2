/*
 * Builds a fresh modal form on each call: the message text, with the log-file hint added when
 * asked for and a log file name is set, above one button per answer. Notify goes through Ask with
 * a single OK answer. A button click records its answer and closes the form. The chosen answer's
 * Action runs only after the form has closed, and then the answer is returned.
 */
using System.Linq;
using System.Windows.Forms;

namespace RaldeRen.Tools
{
	/// <summary>
	/// The message box of the WinForms tool, with the static members that
	/// <see cref="NotificationToErrorLog" /> calls (the WPF tools have a window of the same name).
	/// A question shows one button an answer; the answer's Action runs after the box closes.
	/// </summary>
	internal static class MessageBox
	{
		public static string LogFileName;
		public static string HelpFileName;

		public static void Notify(NotifyType type, string message, bool showLogFileHint = false)
		{
			Ask(type, new NotificationMessage(message, Application.ProductName, showLogFileHint), NotificationAnswer.OK);
		}

		public static NotificationAnswer Ask(NotificationMessage message, params NotificationAnswer[] answers)
		{
			return Ask(NotifyType.Information, message, answers);
		}

		public static NotificationAnswer Ask(NotifyType type, NotificationMessage message, params NotificationAnswer[] answers)
		{
			string text = message.Text;
			if (message.ShowLogFileHint && !string.IsNullOrEmpty(LogFileName))
			{
				text += "\n\n" + RaldeRen.Localization.TextRes.GetText("MsgLogFileHint", LogFileName);
			}

			using (var form = new Form { Text = message.Caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
			{
				var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(12) };
				layout.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new System.Drawing.Size(480, 0) });
				var buttons = new FlowLayoutPanel { AutoSize = true };
				// Empty remains when the form is closed without any button, for example from its
				// title bar.
				NotificationAnswer result = NotificationAnswer.Empty;
				foreach (NotificationAnswer answer in answers)
				{
					var button = new Button { Text = answer.Text, AutoSize = true };
					NotificationAnswer chosen = answer;
					button.Click += (sender, e) => { result = chosen; form.Close(); };
					buttons.Controls.Add(button);
					// If several answers are marked default, the last one becomes the accept
					// button.
					if (answer.IsDefault) form.AcceptButton = button;
					if (answer.IsCancel) form.CancelButton = button;
				}
				layout.Controls.Add(buttons);
				form.Controls.Add(layout);
				form.ShowDialog();

				if (result.Equals(NotificationAnswer.Empty))
				{
					// When no button was pressed, the first answer flagged as cancel is taken as
					// the choice.
					result = answers.FirstOrDefault(answer => answer.IsCancel);
				}
				result.Action?.Invoke();
				return result;
			}
		}
	}
}
