using MelveLor.PDB.Collections;

namespace MelveLor.PDB
{
   /// <summary>
   /// The configuration of a node's parameters (Node.Config), for the editors that show them.
   /// </summary>
   [System.Serializable]
   public class NodeConfiguration
   {
      public NodeConfiguration(ConfigurationDictionary parameterConfiguration)
      {
         ParameterConfiguration = parameterConfiguration;
      }

      public ConfigurationDictionary ParameterConfiguration { get; private set; }
   }

   /// <summary>
   /// Where an alarm's free parameter is output (FreeParameter.Output): the row of
   /// TalaMessageOutput (ID) joining the alarm (AlarmID) and the free parameter channel
   /// (FreeParameterID).
   /// </summary>
   [System.Serializable]
   public class FreeParameterOutput
   {
      public int ID { get; set; }
      public int AlarmID { get; set; }
      public int FreeParameterID { get; set; }
   }
}
