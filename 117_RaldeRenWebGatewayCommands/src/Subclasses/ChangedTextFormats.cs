/*
 * Pairs a text key with an array of format strings, each tagged with an Lcid.
 */
namespace RaldeRen.WebGateway.Commands.Subclasses
{
	class LocalizedFormat
	{
		public int Lcid { get; set; }

		public string Format { get; set; }
	}

	class ChangedTextFormats
	{
		public string TextKey { get; set; }

		public LocalizedFormat[] LocalizedFormats { get; set; }
	}
}
