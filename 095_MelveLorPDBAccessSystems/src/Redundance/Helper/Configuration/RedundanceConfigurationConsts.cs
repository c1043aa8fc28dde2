/*
 * Names redundancy configuration keys as private constants in a nested Columns class, split into a
 * RED_Server block and an OPC_KER block. Each value is its identifier written in lower case.
 * Because they are private, only code inside Columns can refer to them.
 */
namespace MelveLor.PDB.Access.Systems.Redundance.Helper.Configuration
{
  internal class RedundanceConfigurationConsts
  {
    #region Sub Classes

    internal class Columns
    {
      #region Private Constants

      #region Konstanten aus RED_Server

      private const string Master = "master";

      private const string MasterPort = "masterport";

      private const string Slave = "slave";

      private const string SlavePort = "slaveport";

      private const string IdleTime = "idletime";

      private const string CycleTime = "cycletime";

      #endregion Konstanten aus RED_Server

      #region Konstanten aus OPC_KER

      private const string MasterRequestTimeout = "masterrequesttimeout";

      private const string StateTimeout = "statetimeout";

      private const string NokTimeout = "noktimeout";

      private const string TransferTimeout = "transfertimeout";

      private const string SwitchTimeout = "switchtimeout";

      #endregion

      #endregion Private Constants
    }

    #endregion Sub Classes
  }
}
