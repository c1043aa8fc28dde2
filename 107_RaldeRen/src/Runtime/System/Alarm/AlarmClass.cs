/*
 * Wraps a remote alarm class definition and adds localized texts and colors for each alarm state.
 * LanguageChangedAsync must run first, because it fills the display text and the five per-state
 * texts from the language manager. Until then, Text and the state texts stay null. GetStateInfo
 * then combines the cached text with the text ID and colors of the remote definition.
 * GetStateInfos repeats that for every AlarmState value. LanguageChangedAsync needs to run again
 * after each language switch to refresh the cached texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using RaldeRen.Runtime.Shared;
using RaldeRen.Runtime.System.Helper;
using RaldeRen.Runtime.System.Language;
using RaldeRen.RemoteService;

namespace RaldeRen.Runtime.System.Alarm
{
	public class AlarmClass
	{
		/// <summary>
		/// Source of the names, text IDs and per-state colors; the guard in the constructor ensures
		/// it is never null.
		/// </summary>
		private readonly RemAlarmClass remAlarmClass;

		/// <summary>
		/// Per-state texts cached by LanguageChangedAsync so that GetStateInfo can return them
		/// without awaiting.
		/// </summary>
		private string activeText;
		private string activeAckText;
		private string inactiveText;
		private string inactiveAckText;
		private string clearedText;

		internal AlarmClass(RemAlarmClass remAlarmClass)
		{
			Guard.ThrowIfArgumentNull(nameof(remAlarmClass), remAlarmClass);
			this.remAlarmClass = remAlarmClass;
		}

		/// <summary>
		/// Looks up the texts one at a time, in sequence, and overwrites each cached field as its
		/// lookup completes.
		/// </summary>
		internal async Task LanguageChangedAsync(ILanguageManager languageManager)
		{
			var text = await languageManager
				.GetTextAsync(TextType.ServerApplication, LocalizableText)
				.ConfigureAwait(false);
			Text = text;
			// A looked-up text that begins with "@" is replaced by the unshortened class name.
			if (Text.StartsWith("@"))
			{
				Text = FullName;
			}

			text = await languageManager.GetTextAsync(TextType.ServerApplication, remAlarmClass.ActiveTextID)
				.ConfigureAwait(false);
			activeText = text;

			text = await languageManager.GetTextAsync(TextType.ServerApplication, remAlarmClass.ActiveAckTextID)
				.ConfigureAwait(false);
			activeAckText = text;

			text = await languageManager.GetTextAsync(TextType.ServerApplication, remAlarmClass.InactiveTextID)
				.ConfigureAwait(false);
			inactiveText = text;

			text = await languageManager.GetTextAsync(TextType.ServerApplication, remAlarmClass.InactiveAckTextID)
				.ConfigureAwait(false);
			inactiveAckText = text;

			text = await languageManager.GetTextAsync(TextType.ServerApplication, remAlarmClass.ClearedTextID)
				.ConfigureAwait(false);
			clearedText = text;
		}

		public AlarmStateInfo GetStateInfo(AlarmState state)
		{
			// These defaults are returned for any state the switch does not list, such as None:
			// black background, white text, and an empty text and ID.
			var backgroundColor = Colors.Black;
			var foregroundColor = Colors.White;
			var text = "";
			var textId = "";

			switch (state)
			{
			case AlarmState.Active:
				backgroundColor = remAlarmClass.ActiveColors.BackColor.ToColor();
				foregroundColor = remAlarmClass.ActiveColors.ForeColor.ToColor();
				text = activeText;
				textId = remAlarmClass.ActiveTextID;
				break;
			case AlarmState.ActiveAck:
				backgroundColor = remAlarmClass.ActiveAckColors.BackColor.ToColor();
				foregroundColor = remAlarmClass.ActiveAckColors.ForeColor.ToColor();
				text = activeAckText;
				textId = remAlarmClass.ActiveAckTextID;
				break;
			case AlarmState.Inactive:
				backgroundColor = remAlarmClass.InactiveColors.BackColor.ToColor();
				foregroundColor = remAlarmClass.InactiveColors.ForeColor.ToColor();
				text = inactiveText;
				textId = remAlarmClass.InactiveTextID;
				break;
			case AlarmState.InactiveAck:
				backgroundColor = remAlarmClass.InactiveAckColors.BackColor.ToColor();
				foregroundColor = remAlarmClass.InactiveAckColors.ForeColor.ToColor();
				text = inactiveAckText;
				textId = remAlarmClass.InactiveAckTextID;
				break;
			case AlarmState.Cleared:
				backgroundColor = remAlarmClass.ClearedColors.BackColor.ToColor();
				foregroundColor = remAlarmClass.ClearedColors.ForeColor.ToColor();
				text = clearedText;
				textId = remAlarmClass.ClearedTextID;
				break;
			}
			return new AlarmStateInfo(text, textId, foregroundColor, backgroundColor);
		}

		/// <summary>
		/// Enum.GetValues yields each defined AlarmState value in turn, so unlisted values like
		/// None also get an entry, carrying the default colors.
		/// </summary>
		public ReadOnlyCollection<AlarmStateInfo> GetStateInfos()
		{
			List<AlarmStateInfo> alarmStateInfos = new List<AlarmStateInfo>();
			foreach (AlarmState alarmState in Enum.GetValues(typeof(AlarmState)))
			{
				alarmStateInfos.Add(GetStateInfo(alarmState));
			}
			return new ReadOnlyCollection<AlarmStateInfo>(alarmStateInfos);
		}

		public string LocalizableText => remAlarmClass.TextID;

		/// <summary>
		/// Reduced by ServerTools.SplitLocalPart, whereas FullName and ToString return the remote
		/// name unchanged.
		/// </summary>
		public string Name => ServerTools.SplitLocalPart(remAlarmClass.Name);

		public string FullName => remAlarmClass.Name;

		/// <summary>
		/// Set only by LanguageChangedAsync.
		/// </summary>
		public string Text { get; private set; }

		public override string ToString()
		{
			return remAlarmClass.Name;
		}
	}
}
