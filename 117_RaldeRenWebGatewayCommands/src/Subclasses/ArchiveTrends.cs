using System.Collections.Generic;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class contains the definition of an archive and trend.
	/// </summary>
	public class ArchiveTrends
	{
		/// <summary>
		/// Gets or sets the archive name.
		/// </summary>
		/// <value>The archive.</value>
		public string Archive { get; set; }

		/// <summary>
		/// Gets or sets the localizable text.
		/// </summary>
		/// <value>The localizable text.</value>
		public string LocalizableText { get; set; }

		/// <summary>
		/// Gets or sets the archive info (sample mode, scan time, max samples and localized text).
		/// </summary>
		public ArchiveInfo ArchiveInfo { get; set; }

		/// <summary>
		/// Gets or sets the trends contained in the archive.
		/// </summary>
		/// <value>
		/// The trends.
		/// </value>
		public List<TrendName> Trends { get; set; }

		/// <summary>
		/// Gets or sets the trend infos of the trends contained in the archive.
		/// </summary>
		public List<TrendInfo> TrendInfos { get; set; }

		/// <summary>
		/// Gets or sets the result.
		/// </summary>
		/// <value>The result.</value>
		public string Result { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ArchiveTrends"/> class.
		/// </summary>
		public ArchiveTrends()
		{
			// Both lists start empty so handlers can add to them without null checks.
			Trends = new List<TrendName>();
			TrendInfos = new List<TrendInfo>();
		}
	}
}
