using System;
using System.Threading.Tasks;
using RaldeRen.Runtime;

namespace RaldeRen.RemoteService
{
	/// <summary>
	/// inoffizielles Interface, das wir noch brauchen für _ALL._PARAM sonst ist alles direkt auf das LocalizationService definiert
	/// </summary>
	interface IRemLocalizableTextParameterValue
	{
		/// <summary>
		/// Internal interface, kept for the _ALL._PARAM handling.
		/// </summary>
		string LocalizableText { get; }

		RemParameterValue[] ParameterValues { get; }
	}

	/// <summary>
	/// inoffizielles Interface, das wir noch für Quality und Timestamp brauchen
	/// </summary>
	interface IRemValueParameterValue
	{
		/// <summary>
		/// Internal interface that carries the quality and timestamp alongside a value.
		/// </summary>
		object Value { get; }
		DateTime Timestamp { get; }
		int Quality { get; }
	}

	/// <summary>
	/// Implementations that change their value must go through UpdateValueAsync so the update
	/// passes through the localization service.
	/// </summary>
	public interface IRemParameterValue
	{
		/// <summary>
		/// Die Instanzen, die etwas ändern können, müssen diese Funktion verwenden
		/// </summary>
		Task UpdateValueAsync(ILocalizationValuesService objectService);

		Task RecalculateValueAsync(ILocalizationValuesService objectService, int language);

		/// <summary>
		/// The value defaults to null when it is not given.
		/// </summary>
		Task InitializeAsync(ILocalizationValuesService objectService, int language, object value = null);

		Task SetValueAsync(ILocalizationValuesService objectService, int language, object value, int quality, DateTime timestamp);
	}
}
