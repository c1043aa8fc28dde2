/*
 * A basic communication block with its own item list and update rate. Its access path defaults to
 * "unknown" and is also returned as AccessInfo.
 */
using System.Collections.ObjectModel;

namespace RaldeRen.Driver.Protocol
{
	public class CommunicationElementMulti : ICommunicationBlock
	{
		public Collection<Item> Items { get; protected set; }

		public int UpdateRate { get; set; }

		public string AccessInfo => AccessPath;

		public string AccessPath { get; internal set; }

		public CommunicationElementMulti()
		{
			Items = new Collection<Item>();
			AccessPath = "unknown";
		}
	}
}
