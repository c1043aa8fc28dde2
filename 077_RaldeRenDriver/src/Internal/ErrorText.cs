namespace RaldeRen.Driver.Internal
{
	using System.Collections.ObjectModel;

	/// <summary>
	/// Errortexts are technical texts that cannot be localized to a particular culture.
	/// </summary>
	public class ErrorText
	{
		public string Key { get; set; }

		public Localization[] LocalizedTexts { get; set; }

		/// <summary>
		/// A touple type for the localization of texts.
		/// </summary>
		public class Localization
		{
			public int Lcid { get; set; }
			
			public string Text { get; set; }
		}

	}


	/// <summary>
	/// Collection keyed by ErrorText.Key. The base Add throws on a duplicate key.
	/// </summary>
	public class ErrorTextCollection : KeyedCollection<string, ErrorText> 
	{	
		/// <summary>
        /// Get the key of the ErrorText.
        /// </summary>
		/// <param name = "item">The item.</param>
		/// <returns>The key of the errortext.</returns>
		protected override string GetKeyForItem(ErrorText item) 
		{
			return item.Key;
		}

		/// <summary>
        /// Adds the specified key.
        /// </summary>
		/// <param name = "key">The key.</param>
		/// <param name = "localizedTextTouples">The localized text touples.</param>
        public void Add(string key, params ErrorText.Localization[] localizedTextTouples)
        {
            // Duplicate keys are ignored silently, so the first localizations registered for a key
            // stay in place.
            if (Contains(key)) 
            {
                return;
            }

            ErrorText errortext = new ErrorText()
            {
                Key = key,
                LocalizedTexts = localizedTextTouples
            };

            this.Add(errortext);
        }

	}
}
