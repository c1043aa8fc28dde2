using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// Describes one member of a StructureInfo; it is serializable for the same reason as ItemInfo.
    /// </summary>
    [Serializable]
    public class MemberInfo : ICloneable
    {
        /// <summary>
        /// The name of the item
        /// Automatically generated identifier for structure element
        /// </summary>
        public string MemberID;
        /// <summary>
        /// Second identifier
        /// Same identifier for structure element
        /// Example: EURO  or  DISPATCH
        /// </summary>
        public string Alias;
        /// <summary>
        /// Optional Parameter
        /// </summary>
        public EvbevioDataTypes DataType;

        /// <summary>
        /// Optional Parameter
        /// </summary>
        public EvbevioOffsetTypes OffsetType;
        /// <summary>
        /// OffsetType Byte = Offset in bytes to the respective member
        /// OffsetType Number = Offset in index numbers for a byte-structured offset
        /// optional 
        /// 
        /// OPC:	Specifies the offset in addressing units (normally bytes)
        /// </summary>
        public int Offset;

        /// <summary>
        /// Offset of this element in a single string
        /// optional
        /// 
        /// EVBEVIO: Single string is a string where several blocks of data is accommodated.
        /// </summary>
        public int FieldsOffset;
        /// <summary>
        /// The data length of the element
        /// optional
        /// </summary>
        public int FieldSize;

        /// <summary>
        /// Left at 0 when unset, just as in ItemInfo.
        /// </summary>
        public double MaxValue;
        public double MinValue;
        /// <summary>
        /// Name of the variable treated as a structure. This is only possible if the parent branch identifies a structure.
        /// </summary>
        public string StructureName;
        /// <summary>
        /// Reserved for future extension.
        /// </summary>
        public Object Reserved;
        /// <summary>
        /// Unit, only English
        /// </summary>
        public string UnitClassDisplay;
        /// <summary>
        /// Unit, only English
        /// </summary>
        public string UnitClassProcess;
        /// <summary>
        /// Will once be stored in the F language, candidates are submitted in the appropriate language
        /// </summary>
        public string Comment;
        /// <summary>
        /// Not stored shown once also with comment displayed
        /// </summary>
        public string Text;
        /// <summary>
        /// Default value
        /// </summary>
        public string DefaultValue;
        /// <summary>
        /// PDB flag: with archiving
        /// </summary>
        public bool? Logging;
        /// <summary>
        /// PDB flag: Powertag (archive, high frequency)
        /// </summary>
        public bool? PowerTags;

        /// <summary>
        /// Null means no bit is addressed; a value is only meaningful when the member refers to a
        /// single bit.
        /// </summary>
        public int? BitNumber;
        
        /// <summary>
        /// Specifies the SPS data type.
        /// Only required when final channel is active that requires the value.
        /// </summary>
        public string SpsDataType;

        #region ICloneable Members

        /// <summary>
        /// Every field is copied by value except Reserved, which stays shared with the original; a
        /// new field must be added here as well.
        /// </summary>
        public object Clone()
        {
            return new MemberInfo()
            {
                Alias = this.Alias,
                MemberID = this.MemberID,
                Text = this.Text,
                DataType = this.DataType,
                SpsDataType = this.SpsDataType,
                StructureName = this.StructureName,
                FieldSize = this.FieldSize,
                FieldsOffset = this.FieldsOffset,
                Comment = this.Comment,
                Logging = this.Logging,
                MaxValue = this.MaxValue,
                MinValue = this.MinValue,
                PowerTags = this.PowerTags,
                Reserved = this.Reserved,
                UnitClassDisplay = this.UnitClassDisplay,
                UnitClassProcess = this.UnitClassProcess,
                BitNumber = this.BitNumber,
                DefaultValue = this.DefaultValue,
                Offset = this.Offset,
                OffsetType = this.OffsetType
            };
        }

        #endregion
    }
}
