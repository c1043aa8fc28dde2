using System;
using Order = RaldeRen.NetCommands.OrderAttribute;

namespace RaldeRen.RemoteService
{
  /// <summary>
  /// Data contract describing one variable. The Order attribute values fix the member order, so
  /// renumbering them or reusing a number changes the contract between client and runtime.
  /// </summary>
  public class RemVariableDefinition
  {
    /// <summary>
    /// symbol name of the variable
    /// </summary>
    [Order(326)]
    public string Name { get; set; }

    /// <summary>
    /// type of the variable
    /// </summary>
    [Order(329)]
    public TypeCode DataType { get; set; }

    /// <summary>
    /// name of structure
    /// </summary>
    [Order(332)]
    public string ExternalDataTypeName { get; set; }

    /// <summary>
    /// for string variables length of string
    /// </summary>
    [Order(335)]
    public int StringLength { get; set; }

    /// <summary>
    /// ArrayDimensions
    /// </summary>
    [Order(338)]
    public RemArrayDimension[] ArrayDimensions { get; set; }

    /// <summary>
    /// predefined default value for this variable
    /// </summary>
    [Order(341)]
    public object DefaultValue { get; set; }


    /// <summary>
    /// the variables maximum value
    /// </summary>
    [Order(344)]
    public RemDynamicValue Maximum { get; set; }

    /// <summary>
    /// the valriables minimum value
    /// </summary>
    [Order(347)]
    public RemDynamicValue Minimum { get; set; }

    /// <summary>
    /// name of the unit class of the variable, this is the user visible name of the unit class
    /// </summary>
    [Order(350)]
    public string UnitClassDisplayName { get; set; }

    /// <summary>
    /// name of the unit class of the variable, this is the process name of the unit class
    /// </summary>
    [Order(353)]
    public string UnitClassProcessName { get; set; }


    /// <summary>
    /// name of the variable structure definition
    /// </summary>
    [Order(356)]
    public string VariableStructureName { get; set; }


    /// <summary>
    /// is this variable visible to opc clients
    /// </summary>
    [Order(359)]
    public bool VisibleToOPCClients { get; set; }


    /// <summary>
    /// is this variable logged
    /// </summary>
    [Order(362)]
    public bool Logging { get; set; }


    /// <summary>
    /// is powertags active for this variable
    /// </summary>
    [Order(365)]
    public bool PowerTags { get; set; }

    /// <summary>
    /// No summary is given. Together with IsClientInternal on the info types, this appears to mark
    /// a variable held inside the client. The code here does not confirm it.
    /// </summary>
    [Order(368)]
    public bool ClientIntern { get; set; }


    /// <summary>
    /// PLC-address, AS-address, OPC-path
    /// </summary>
    [Order(371)]
    public string PLCAddress { get; set; }

    /// <summary>
    /// access mode
    ///</summary>
    [Order(374)]
    public RemAccessRight AccessRight { get; set; }

    /// <summary>
    /// enable processing
    /// </summary>
    [Order(377)]
    public bool Enabled { get; set; }

    /// <summary>
    /// path by which this variable was registered in it's communication server
    /// </summary>
    [Order(380)]
    public string AccessPath { get; set; }
    /// <summary>
    /// Carries no documentation. The flag is passed through unchanged and is not interpreted by
    /// this type.
    /// </summary>
    [Order(383)]
    public bool WriteThru { get; set; }
    /// <summary>
    /// Carries no documentation. It is an order-tagged member like the others and needs its Order
    /// value kept stable.
    /// </summary>
    [Order(386)]
    public bool InsertIntoVariable { get; set; }

    /// <summary>
    /// write value to OPC server
    /// </summary>
    [Order(389)]
    public bool SendToOpcServer { get; set; }


    /// <summary>
    /// write value to OPC-server even on Startup
    /// </summary>
    [Order(392)]
    public bool SendOnStartup { get; set; }


    /// <summary>
    /// write value to OPC-server even on Cancel
    /// </summary>
    [Order(395)]
    public bool SendOnCancel { get; set; }
    /// <summary>
    /// This sits next to SendOnStartup and SendOnCancel but has no documentation. Its meaning comes
    /// only from the runtime that consumes it.
    /// </summary>
    [Order(398)]
    public bool SendOnExit { get; set; }

    /// <summary>
    /// name of group the variable belongs to
    /// </summary>
    [Order(401)]
    public string GroupName { get; set; }

    /// <summary>
    /// full symbol name of the variable
    /// </summary>
    [Order(404)]
    public string FullName { get; set; }


    /// <summary>
    /// name with @Loca.Texts
    /// </summary>
    [Order(407)]
    public string LocalizableName { get; set; }


    /// <summary>
    /// variable parameters
    /// </summary>
    [Order(410)]
    public RemParameter[] AttachedParameters { get; set; }

    /// <summary>
    /// is this variable an array
    /// </summary>
    [Order(413)]
    public bool IsArray { get; set; }
  }
}
