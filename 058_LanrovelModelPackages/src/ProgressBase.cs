/*
 * Progress reports form a small type family. ProgressValue carries an optional number, a text
 * formatted with the current culture, or both. ProgressMessage carries a message formatted with
 * the regional-settings culture from Lanrovel.Engineering.
 */
using System.Globalization;

namespace Lanrovel.Model.Packages
{
	public abstract class ProgressBase
	{
	}


	public class ProgressValue : ProgressBase
	{
		public ProgressValue(int? value, string format, params object[] args)
		{
			Value = value;
			Text = string.Format(CultureInfo.CurrentCulture, format, args);
		}

		public ProgressValue(string format, params object[] args)
		{
			Text = string.Format(CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// Text stays null here, so only the number is reported.
		/// </summary>
		public ProgressValue(int? value)
		{
			Value = value;
		}

		public int? Value { get; private set; }
		public string Text { get; private set; }
	}


	public class ProgressMessage : ProgressBase
	{
		public ProgressMessage(string format, params object[] args)
		{
			Message = string.Format(Lanrovel.Engineering.CultureSettings.RegionalSettings, format, args);
		}

		public string Message { get; private set; }
	}
}
