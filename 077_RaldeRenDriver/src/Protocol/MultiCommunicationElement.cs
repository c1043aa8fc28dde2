/*
 * A block element that joins several sub-element reads into one data block, as ReadComGroup does,
 * and is identified by its first item.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.Driver.Protocol
{
	public class MultiCommunicationElement : BlockCommunicationElement
	{
		public Item Item
		{
			get
			{
				if (base.Items.Count <= 0)
				{
					return null;
				}
				return base.Items[0];
			}
			// Setting appends to Items instead of replacing, so the getter still returns the first
			// item that was added.
			set
			{
				base.Items.Add(value);
			}
		}

		public Structure Structure => this.Item as Structure;

		public Collection<BlockCommunicationElement> SubElements { get; private set; }

		public MultiCommunicationElement()
		{
			SubElements = new Collection<BlockCommunicationElement>();
			base.Items = new Collection<Item>();
			base.AccessPath = "unknown";
		}
	}
}
