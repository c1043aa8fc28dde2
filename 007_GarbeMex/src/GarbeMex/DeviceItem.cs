/*
 * Describes one configured device. A new item starts with an empty alias and filename, and with
 * fixed defaults for namespace index and device type.
 */
namespace GarbeMex
{
	public class DeviceItem
	{
		public string Alias { get; set; }
		public string Filename { get; set; }
		public string NamespaceIndex { get; set; }
		public string DeviceType { get; set; }
		public DeviceItem()
		{
			Alias = "";
			Filename = "";
			NamespaceIndex = "4";
			DeviceType = "c500";
		}
	}
}
