namespace RaldeRen.RemoteService
{
   using RaldeRen.NetCommands;

   /// <summary>
   /// Contains remote server information data.
   /// </summary>
   public class RemServerInfo
   {
      /// <summary>
      /// Gets or sets the name of the server.
      /// </summary>
      /// <value>
      /// The name of the server.
      /// </value>
      [Order(158)]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the description of the server.
      /// </summary>
      /// <value>
      /// The description of the server.
      /// </value>
      [Order(161)]
      public string Description { get; set; }

      /// <summary>
      /// Gets or sets a version information.    
      /// </summary>
      /// <value> 
      /// The version of the given server.   
      /// </value>
      [Order(164)]
      public string Version { get; set; }

      /// <summary>
      /// Gets the current status state of the given server.
      /// </summary>
      /// <value>
      /// The <see cref="RemServerStatus"/> value representing the state of the server status. 
      /// </value>
      [Order(167)]
      public RemServerStatus Status { get; set; }
   }
}
