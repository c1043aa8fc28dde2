namespace RaldeRen.RemoteService
{
   using NetCommands;
   using Runtime;
   using RuntimeManagement;

   /// <summary>
   /// Contains remote data necessary to reload a RaldeRen Designer project.
   /// </summary>
   public class RemStartProjectSettings
   {
      /// <summary>
      /// Gets or sets the name of the server project.
      /// </summary>
      /// <value>
      /// The name of the server project.
      /// </value>
      [Order(79)]
      public string ServerProjectName { get; set; }

      /// <summary>
      /// Gets or sets the version of the server project.
      /// </summary>
      /// <value>
      /// The version of the server project.
      /// </value>
      [Order(82)]
      public string ServerProjectVersion { get; set; }

      /// <summary>
      /// Gets or sets the name of the client project.
      /// </summary>
      /// <value>
      /// The name of the client project.
      /// </value>
      [Order(85)]
      public string ClientProjectName { get; set; }

      /// <summary>
      /// Gets or sets the version of the client project.
      /// </summary>
      /// <value>
      /// The version of the client project.
      /// </value>
      [Order(88)]
      public string ClientProjectVersion { get; set; }

      /// <summary>
      /// Gets or sets the name of the client machine.
      /// </summary>
      /// <value>
      /// The name of the client machine.
      /// </value>
      [Order(91)]
      public string ClientMachineName { get; set; }

      /// <summary>
      /// Gets or sets the client access mode of the server project.
      /// </summary>
      /// <value>
      /// The client access mode related to the given remote start project settings.
      /// </value>
      [Order(94)]
      public RemClientAccessMode AccessMode { get; set; }

      /// <summary>
      /// Gets or sets the client connection timeout.
      /// </summary>
      /// <value>
      /// The client connection timeout of the initially given remote start project settings. 
      /// </value>
      [Order(97)]
      public int ClientConnectionTimeout { get; set; }

      /// <summary>
      /// Gets or sets the client id related to the given client.
      /// </summary>
      /// <value>
      /// The client id of the given client.
      /// </value>
      [Order(100)]
      public string ClientId { get; set; }
   }
}
