using System;

namespace MelveLor.Browser.Shared
{
    /// <summary>
    /// This class contains details on an item of the server data.
    /// </summary>
    [Serializable]
    public class ItemInfo : ICloneable
    {
        /// <summary>
        /// DisplayName, ItemID and Alias are all copied by Clone; a new field added here must also
        /// be added to Clone or copies will silently lose it.
        /// </summary>
        public string DisplayName;
        public string ItemID;
        public string Alias;
        /// <summary>
        /// Quickwatch  = Simulation address = Real address
        /// </summary>
        public string AccessPath;
        /// <summary>
        /// Holds one of the listed COM-style type codes; VT_BIT sits at 256, outside the COM range.
        /// </summary>
        public EvbevioDataTypes DataType;
        public int FieldsOffset;
        public int FieldSize;

        /// <summary>
        /// Variable access rights.
        /// </summary>
        public AccessRights AccessRight;

        /// <summary>
        /// MaxValue and MinValue default to 0 when a plug-in leaves them unset, so 0 and 0 cannot
        /// be told apart from a real range of zero.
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
        /// unit, only English
        /// </summary>
        public string UnitClassDisplay;
        /// <summary>
        /// unit, only English
        /// </summary>
        public string UnitClassProcess;
        /// <summary>
        /// Group is copied by Clone like the other text fields.
        /// </summary>
        public string Group;
        /// <summary>
        /// Will be once stored in the language F, candidates are transmitted in the appropriate language
        /// </summary>
        public string Comment;
        /// <summary>
        /// not storing is shown once also displayed with comment
        /// </summary>
        public string Text;
        /// <summary>
        /// PDB flag: don't read after startup
        /// </summary>
        public bool? ReadOnce;
        /// <summary>
        /// PDB flag: active
        /// </summary>
        public bool? Enabled;
        /// <summary>
        /// PDB flag: calculation on the OPC server
        /// </summary>
        public bool? OPCKernel;
        /// <summary>
        /// PDB flag: with archiving
        /// </summary>
        public bool? Logging;
        /// <summary>
        /// PDB flag: Powertag (archive high frequency)
        /// </summary>
        public bool? PowerTags;
        /// <summary>
        /// PDB flag: used only on the client side and does not send
        /// </summary>
        public bool? ClientIntern;
        /// <summary>
        /// PDB flag: send to OPC client on startup
        /// </summary>
        public bool? SendOnStartup;
        /// <summary>
        /// PDB flag: send on cancel
        /// </summary>
        public bool? SendOnCancel;
        /// <summary>
        /// PDB flag: send to client on exit
        /// </summary>
        public bool? SendOnExit;
        /// <summary>
        /// PDB flag: sends variable to OPC server
        /// </summary>
        public bool? SendToOPCServer;
        /// <summary>
        /// PDB flag: returns VT_ARRAY | VT_VARIANT in the item ID.
        /// </summary>
        public bool? InsertIntoItem;

        /// <summary>
        /// Default value for OPC.
        /// </summary>
        public string DefaultVal;

        /// <summary>
        /// Specifies the SPS data type.
        /// Only required when final channel is active that requires the value.
        /// </summary>
        public string SpsDataType;
        /// <summary>
        /// Clone copies this reference, so a mutable object stored here is shared between the
        /// original and the copy.
        /// </summary>
        public object Value;

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: strings, nullable flags and enums copy by value, while Reserved and Value
        /// keep pointing at the same objects. StructureName is copied; MemberInfo-style offsets do
        /// not exist here.
        /// </summary>
        public object Clone()
        {
            return new ItemInfo()
            {
                Alias = this.Alias,
                Text = this.Text,
                AccessPath = this.AccessPath,
                AccessRight = this.AccessRight,
                DataType = this.DataType,
                SpsDataType = this.SpsDataType,
                StructureName = this.StructureName,
                Comment = this.Comment,
                DefaultVal = this.DefaultVal,
                DisplayName = this.DisplayName,
                Enabled = this.Enabled,
                FieldSize = this.FieldSize,
                FieldsOffset = this.FieldsOffset,
                ClientIntern = this.ClientIntern,
                Group = this.Group,
                ItemID = this.ItemID,
                Logging = this.Logging,
                MaxValue = this.MaxValue,
                MinValue = this.MinValue,
                OPCKernel = this.OPCKernel,
                PowerTags = this.PowerTags,
                ReadOnce = this.ReadOnce,
                Reserved = this.Reserved,
                SendOnCancel = this.SendOnCancel,
                SendOnExit = this.SendOnExit,
                SendOnStartup = this.SendOnStartup,
                SendToOPCServer = this.SendToOPCServer,
                UnitClassDisplay = this.UnitClassDisplay,
                UnitClassProcess = this.UnitClassProcess,
                InsertIntoItem = this.InsertIntoItem,
                Value = this.Value
            };
        }

        #endregion
    }
}
