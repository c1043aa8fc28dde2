/*
 * A plain mutable implementation of IInitItem whose properties read and write backing fields
 * without checks, so an init item can be built by hand. Every field starts at its type default.
 * The Item constructor reads TrackType.Length, so TrackType must be set before an instance is
 * passed to it.
 */
#region Using Directives
using System;

#endregion

namespace RaldeRen.Driver.Tools
{
	public class InitItemEmpty : IInitItem
	{

		#region public properties
		public bool Active
		{
			get { return this.active; }
			set { this.active = value; }
		}
		public string Address
		{
			get { return this.address; }
			set {this.address = value; }
		}
		public int ArraySize
		{
			get { return this.arraySize; }
			set { this.arraySize = value; }
		}
		public int ClientHandle
		{
			get { return this.clientHandle; }
			set { this.clientHandle = value; }
		}
		public IInitItem[] Members
		{
			get { return this.members; }
			set { this.members = value; }
		}
		public OPCDataTypes OPCType
		{
			get { return this.opcType; }
			set { this.opcType = value; }
		}
		public int Offset
		{
			get { return this.offset; }
			set { this.offset = value; }
		}
		public InitSuccess Result
		{
			get { return this.result; }
			set { this.result = value; }
		}
		public int ServerHandle
		{
			get { return this.serverHandle; }
			set { this.serverHandle = value; }
		}
		public int StringLength
		{
			get { return this.stringLength; }
			set { this.stringLength = value; }
		}
		public string TrackType
		{
			get { return this.trackType; }
			set { this.trackType = value; }
		}

		/// <summary>
		/// ArrayDimension, BitNumber, HasByteOffset and StructureName have no setter, and nothing
		/// in this class assigns their fields, so they report 0, 0, false and null.
		/// </summary>
		public Int32 ArrayDimension
		{
			get { return this.arrayDimension; }
		}

		/// <summary>
		/// ArraySizes and ArrayStartOffsets hold the array references they are given. ArraySize is
		/// a separate field and is not derived from them.
		/// </summary>
		public int[] ArraySizes
		{
			get { return this.arraySizes; }
			set { this.arraySizes = value; }
		}

		public Int32[] ArrayStartOffsets
		{
			get { return this.arrayStartOffsets; }
			set { this.arrayStartOffsets = value; }
		}

		public Int32 BitNumber
		{
			get { return this.bitNumber; }
		}

		public Boolean HasByteOffset
		{
			get { return this.hasByteOffset; }
		}

		public String StructureName
		{
			get { return this.structureName; }
		}
		#endregion

		#region private members
		private bool active;
		private string address;
		private int arraySize;
		private int clientHandle;
		private IInitItem[] members;
		private OPCDataTypes opcType;
		private int offset;
		private InitSuccess result;
		private int serverHandle;
		private int stringLength;
		private string trackType;
		private int arrayDimension;
		private int[] arraySizes;
		private Int32[] arrayStartOffsets;
		private Int32 bitNumber;
		private Boolean hasByteOffset;
		private String structureName;
		#endregion

	}
}
