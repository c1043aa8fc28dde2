using RaldeRen.License;

namespace RaldeRen.Runtime.Internals.License
{
	/// <summary>
	/// This interface defines a callback method.
	/// </summary>
	public interface ILicenseValueCallback
	{
		/// <summary>
		/// This method is called when the callback is attached to a license value.
		/// </summary>
		/// <param name="section">The section of the value.</param>
		/// <param name="key">The name of the value.</param>
		/// <param name="id">The id of the license element.</param>
		void OnCallbackAttached(string section, string key, System.Guid id);

		/// <summary>
		/// This callback method checks if the license for the given value is valid.
		/// </summary>
		/// <param name="id">The id to check.</param>
		/// <param name="infoTag">The source--which license element--of the license check.</param>
		/// <param name="licValue">The license value of the license check.</param>
		/// <param name="valueToCheck">The value to check.</param>
		/// <returns>True if license is valid, false otherwise.</returns>
		bool OnCheckLicense(System.Guid id, object infoTag, object licValue, object valueToCheck);

		/// <summary>
		/// This callback method releases a license with the given value.
		/// </summary>
		/// <param name="id">The id to check.</param>
		/// <param name="infoTag">The source--which license element--of the license release.</param>
		/// <param name="licValue">The license value of the license release.</param>
		/// <param name="currentValue">The currentValue to release.</param>
		void OnReleaseLicense(System.Guid id, object infoTag, object licValue, object currentValue);
	}
}
