/*
 * Plain settable data for one item: line, variable name, array size, string length, bit number and
 * element size.
 */
namespace RaldeRen.Driver.Protocol
{
	public class ItemInfoBase : IItemInfo
	{
		public int Line { get; set; }

		public string VarName { get; set; }

		public int ArraySize { get; set; }

		public int StringLength { get; set; }

		public int BitNumber { get; set; }

		public int ElementSize { get; set; }
	}
}
