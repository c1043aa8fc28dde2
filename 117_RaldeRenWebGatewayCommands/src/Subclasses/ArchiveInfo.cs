using RaldeRen.RemoteService;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class contains archive info, e.g. the name of the archive, the sample mode and the max samples
	/// it can write to. The LocalizableText is only to be filled if the archive is written in German or in
	/// English. This will result in a localized representation on the client (e.g. in a combobox).
	/// </summary>
	public class ArchiveInfo
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the sample mode.
		/// </summary>
		/// <value>The sample mode.</value>
		public RemSampleModes SampleMode { get; set; }
		/// <summary>
		/// Gets or sets the scan time.
		/// </summary>
		/// <value>The scan time.</value>
		public int ScanTime { get; set; }
		/// <summary>
		/// Gets or sets the max samples.
		/// </summary>
		/// <value>The max samples.</value>
		public int MaxSamples { get; set; }
		/// <summary>
		/// Gets or sets the localizable text.
		/// </summary>
		/// <value>The localizable text.</value>
		public string LocalizableText { get; set; }
	}
}
