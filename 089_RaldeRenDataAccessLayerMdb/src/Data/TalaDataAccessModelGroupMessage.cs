/*
 * Defines the column sets of six tables as enums. Each member names one column, and its
 * declaration order gives its numeric value, which Row<T> turns with ToInt16 into the key of
 * Values; the member name is also the key SerializeContainer writes. Attributes on each member
 * give the OLE DB type and, for text columns, a size; ID carries AutoIncrement and PrimaryKey in
 * every enum, and PlugInSourceProjectID is the only member in each enum that carries
 * ReleasedInVersion.
 */
using System.ComponentModel;
using System.Data.OleDb;

namespace RaldeRen.DataAccessLayerMdb.Data
{
    /// <summary>
    /// Values run from ID = 0 to PlugInSourceProjectID = 16, so inserting or reordering a member
    /// shifts every later key in Row.Values and renames nothing in serialized output, only moves
    /// values. The int underlying type is what lets Row&lt;T&gt;.ToString's int[] cast succeed when
    /// the columns are held as an array.
    /// </summary>
    public enum TalaGroupsColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ParentID,

        /// <summary>
        /// Name is sized 50 here and in every enum that has it except TalaMessageChannelsColumns,
        /// where Name is 255.
        /// </summary>
        [OleDbColumnType(Type = OleDbType.BSTR, Size = 50)]
        Name,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Comment,

        [OleDbColumnType(Type = OleDbType.Integer)]
        TextID,

        /// <summary>
        /// OLE DB reads LongVarBinary as byte[], so SerializeContainer stores Icon as Base64 below
        /// 512 bytes and as a file path from 512 bytes up.
        /// </summary>
        [OleDbColumnType(Type = OleDbType.LongVarBinary)]
        Icon,

        [OleDbColumnType(Type = OleDbType.Integer)]
        HelpID,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarDisabled,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarDisabledBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarState,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarStateBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarAck,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarAckBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarPriority,

        /// <summary>
        /// OLE DB maps Boolean columns to bool and Integer columns to 32-bit int.
        /// </summary>
        [OleDbColumnType(Type = OleDbType.Boolean)]
        Enabled,
        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,
        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID
    }

    /// <summary>
    /// Values run from ID = 0 to Comment = 10; here PlugInSourceProjectID is 7 and Tfer, UserID and
    /// Comment follow it, so it is not the last member.
    /// </summary>
    public enum TalaMessageChannelsColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        DefaultLCID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        DataType,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Param,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Description,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Name,
        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,
        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Tfer,
        [OleDbColumnType(Type = OleDbType.Integer)]
        UserID,
        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Comment
    }

    /// <summary>
    /// TableContainer joins TidxGroups on this Name and copies this ID into the group's Parameter
    /// column. Values run from ID = 0 to PlugInSourceProjectID = 27.
    /// </summary>
    public enum TalaMessageClassesColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 50)]
        Name,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Comment,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Acknowledge,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Event,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Handling,
        [OleDbColumnType(Type = OleDbType.Boolean)]
        Print,
        [OleDbColumnType(Type = OleDbType.Boolean)]
        Save,
        [OleDbColumnType(Type = OleDbType.Integer)]
        ForeColor1,
        [OleDbColumnType(Type = OleDbType.Integer)]
        ForeColor2,
        [OleDbColumnType(Type = OleDbType.Integer)]
        ForeColor3,
        [OleDbColumnType(Type = OleDbType.Integer)]
        ForeColor4,
        [OleDbColumnType(Type = OleDbType.Integer)]
        BackColor1,
        [OleDbColumnType(Type = OleDbType.Integer)]
        BackColor2,
        [OleDbColumnType(Type = OleDbType.Integer)]
        BackColor3,
        [OleDbColumnType(Type = OleDbType.Integer)]
        BackColor4,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Sign1,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Sign2,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Sign3,
        [OleDbColumnType(Type = OleDbType.Integer)]
        Sign4,
        /// <summary>
        /// Icon1 to Icon4 are numbers 20 to 23 and are serialized one by one, each large one taking
        /// the next value of the shared file counter.
        /// </summary>
        [OleDbColumnType(Type = OleDbType.LongVarBinary)]
        Icon1,
        [OleDbColumnType(Type = OleDbType.LongVarBinary)]
        Icon2,
        [OleDbColumnType(Type = OleDbType.LongVarBinary)]
        Icon3,
        [OleDbColumnType(Type = OleDbType.LongVarBinary)]
        Icon4,
        [OleDbColumnType(Type = OleDbType.Boolean)]
        SingleQuit,
        [OleDbColumnType(Type = OleDbType.Integer)]
        TextID,
        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,
        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID
    }

    /// <summary>
    /// Values run from ID = 0 to BoolNFlag = 5, which follows PlugInSourceProjectID = 4.
    /// </summary>
    public enum TalaMessageOutputColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ParentID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ChannelID,
        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,
        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID,
        [OleDbColumnType(Type = OleDbType.Integer)]
        BoolNFlag
    }

    /// <summary>
    /// Values run from ID = 0 to PlugInSourceProjectID = 19. Parameter2 = 14 is declared before
    /// Parameter1 = 16, so their numeric keys don't follow the digits in their names.
    /// </summary>
    public enum TalaMessagesColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ParentID,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 50)]
        Name,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Comment,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ClassID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        TextID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Priority,

        [OleDbColumnType(Type = OleDbType.Boolean)]
        LowActive,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarEvent,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarEventBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarState,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarStateBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarAck,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarAckBitNo,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Parameter2,

        [OleDbColumnType(Type = OleDbType.Boolean)]
        Enabled,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Parameter1,

        [OleDbColumnType(Type = OleDbType.Integer)]
        AlarmTypeID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,

        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID
    }

    /// <summary>
    /// Shares most members with TalaMessagesColumns but adds Value = 2 and lacks VarEvent,
    /// VarEventBitNo and AlarmTypeID, so later numbers differ: Parameter2 = 13, Parameter1 = 15,
    /// PlugInSourceProjectID = 17.
    /// </summary>
    public enum TalaTypeValuesColumns
    {
        [AutoIncrement]
        [PrimaryKey]
        [OleDbColumnType(Type = OleDbType.Integer)]
        ID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ParentID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Value,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 50)]
        Name,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Comment,

        [OleDbColumnType(Type = OleDbType.Integer)]
        ClassID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        TextID,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Priority,

        [OleDbColumnType(Type = OleDbType.Boolean)]
        LowActive,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarState,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarStateBitNo,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        VarAck,

        [OleDbColumnType(Type = OleDbType.Integer)]
        VarAckBitNo,

        [OleDbColumnType(Type = OleDbType.Integer)]
        Parameter2,

        [OleDbColumnType(Type = OleDbType.Boolean)]
        Enabled,

        [OleDbColumnType(Type = OleDbType.BSTR, Size = 255)]
        Parameter1,
        [OleDbColumnType(Type = OleDbType.Integer)]
        PlugInOptions,
        [OleDbColumnType(Type = OleDbType.Integer)]
        [ReleasedInVersion("7.3.0.3")]
        PlugInSourceProjectID
    }
}
