namespace RaldeRen.RuntimeHost
{
   using System.Threading.Tasks;
   using RaldeRen.Communication;

   /// <summary>
   /// Sets the debug project over a channel.
   /// </summary>
   internal interface IDebugProjectHelper
   {
      /// <summary>
      /// Sends the debug project over the channel.
      /// </summary>
      Task SetDebugProjectAsync( AsyncChannelClient channelClient );
   }
}
