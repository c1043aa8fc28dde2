/*
 * Tracks gateway status, configuration and the set of live WebSocket connections, and owns the
 * JSON serializer shared by every connection it creates. StartServiceAsync stores the
 * configuration that CreateConnectionObject later hands to each new WebGatewayConnection, so it
 * must run before sessions open. A session calls CreateConnectionObject, then AddConnection, and
 * finally RemoveConnection, which raises ConnectionClosed and disposes the connection. The
 * connection list is guarded by its SyncRoot, while the connection events are raised outside that
 * lock. Configuration loading and saving go through the IServerConfiguration proxy supplied at
 * construction or through Initialize.
 */
using RaldeRen.Diagnostics;
using RaldeRen.RuntimeManagement;
using RaldeRen.WebGateway.AspNetCore;
using RaldeRen.WebGateway.Diagnostics;
using RaldeRen.WebGateway.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RaldeRen.WebGateway.Services
{
	public class WebGatewayService : IWebGatewayService, IWebGatewayControl
	{
		private IServerConfiguration serverManagerConfigurationProxy;
		private const string TraceModuleName = "WebGateway";
		private WebGatewayServiceStatus status;
		private WebGatewayServiceConfig currentConfig;

		/// <summary>
		/// Every assignment is traced, but StatusChanged fires only when the value actually
		/// changes, so setting the same status twice raises one event.
		/// </summary>
		private WebGatewayServiceStatus Status
		{
			get => this.status;
			set
			{
				DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, $"changing status from {this.status} to {value}" );
				if( value != this.status )
				{
					this.status = value;
					this.StatusChanged?.Invoke( this, new WebGatewayStatusEventArgs() { Status = this.status } );
				}
			}
		}

		public Action OnShutdownRequestAction { get; set; }

		private readonly JsonSerializer serializer = new JsonSerializer();
		private readonly List<WebGatewayConnection> connections = new List<WebGatewayConnection>();

		public WebGatewayService( IServerConfiguration serverManagerConfigurationProxy )
		{
			this.serverManagerConfigurationProxy = serverManagerConfigurationProxy;
		}

		public WebGatewayService()
		{
		}

		/// <summary>
		/// Lets the parameterless constructor be used; LoadConfiguration and SaveConfiguration need
		/// the proxy set here or through the other constructor.
		/// </summary>
		public void Initialize( IServerConfiguration serverManagerConfigurationProxy )
		{
			this.serverManagerConfigurationProxy = serverManagerConfigurationProxy;
		}

		/// <summary>
		/// Only records the configuration and switches status; connections created before this call
		/// were built with the previous value, possibly null.
		/// </summary>
		public async Task StartServiceAsync( WebGatewayServiceConfig config )
		{
			DebugTrace.WriteLine( DebugTraceLevel.Warning, TraceModuleName, "Starting service.." );
			DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, "Configuration: {0}", config );
			this.currentConfig = config;

			this.Status = WebGatewayServiceStatus.ConfiguredAndStarted;
		}
		#region IWebGatewayControl implementation
		void IWebGatewayControl.Shutdown()
		{
			// Shutdown is delegated entirely to the action set by the host; if none is set the
			// call does nothing.
			this.OnShutdownRequestAction?.Invoke();
		}

		WebGatewayServiceStatus IWebGatewayControl.GetStatus()
		{
			return this.status;
		}

		/// <summary>
		/// Returns null until StartServiceAsync has stored a configuration.
		/// </summary>
		RemWebGatewayConfiguration IWebGatewayControl.GetCurrentConfiguration()
		{
			return this.currentConfig?.ToRemConfiguration();
		}

		/// <summary>
		/// The proxy call is synchronous, so it is moved to the thread pool, and any exception it
		/// throws surfaces as a faulted task.
		/// </summary>
		Task<RemWebGatewayConfiguration> IWebGatewayControl.LoadConfiguration()
		{
			return Task.Run( () => this.serverManagerConfigurationProxy.GetWebGatewayConfiguration() );
		}

		Task IWebGatewayControl.SaveConfiguration( RemWebGatewayConfiguration remConfig )
		{
			return Task.Run( () => this.serverManagerConfigurationProxy.SetWebGatewayConfiguration( remConfig ) );
		}
		#endregion

		#region IWebGatewayService implementation

		public Task StartAsync( RemWebGatewayConfiguration remConfig )
		{
			return Task.CompletedTask;
		}

		public Task StopAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Returns a snapshot array taken under the list lock, so callers can enumerate it while
		/// connections come and go.
		/// </summary>
		public WebGatewayConnectionInfo[] GetConnectionInfos()
		{
			lock( ( ( ICollection )this.connections ).SyncRoot )
			{
				return this.connections.Select( conn => conn.ConnectionInfo ).ToArray();
			}
		}

		public event EventHandler<ConnectionInfoEventArgs> ConnectionOpened;
		public event EventHandler<ConnectionInfoEventArgs> ConnectionClosed;
		public event EventHandler<WebGatewayStatusEventArgs> StatusChanged;

		[Obsolete( "", true )]
		public event EventHandler<ConfigurationEventArgs> CurrentConfigurationChanged;

		#endregion

		#region IWebGatewayService (obsolete)..
		public string GetEndpoint()
		{
			throw new NotSupportedException();
		}
		#endregion

		/// <summary> unused !
		/// Message received but not consumed by protocol actions
		/// </summary>
		public event EventHandler<HandleMessageEventArgs> MessageUnhandled;

		/// <summary> unused !
		/// Message received and consumed by protocol actions
		/// </summary>
		public event EventHandler<HandleMessageEventArgs> MessageHandled;

		#region internal API
		/// <summary>
		/// The new connection is not registered here; AddConnection must follow for it to appear in
		/// GetConnectionInfos.
		/// </summary>
		internal WebGatewayConnection CreateConnectionObject( Action<string> sendMessageAction, Action closeAction, string webClientIp, int remotePort, WebGatewayOptions options )
		{
			DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, "Creating new connection object.." );
			// Strips the IPv4-mapped IPv6 prefix, so a client address '::ffff:a.b.c.d' with port
			// 5000 is recorded as 'a.b.c.d:5000'.
			if( webClientIp.StartsWith( "::ffff:" ) )
			{
				webClientIp = webClientIp.Substring( 7 );
			}
			WebGatewayConnection webGatewayConnection = new WebGatewayConnection( sendMessageAction, closeAction, this.currentConfig, this.serializer, webClientIp, options );
			webGatewayConnection.ConnectionInfo = new WebGatewayConnectionInfo
			{
				ClientIPAddress = webClientIp + ":" + remotePort ,
				Id = webGatewayConnection.Id
			};
			return webGatewayConnection;
		}

		/// <summary>
		/// Expects ConnectionInfo to be set, as CreateConnectionObject does; ConnectionOpened is
		/// raised after the lock is released.
		/// </summary>
		internal void AddConnection( WebGatewayConnection connection )
		{
			DebugTrace.WriteLine( DebugTraceLevel.Warning, TraceModuleName, $"New connection added. (client IP:Port={connection.ConnectionInfo?.ClientIPAddress}, ID={connection.Id})" );
			lock( ( ( ICollection )this.connections ).SyncRoot )
			{
				this.connections.Add( connection );
			}
			this.ConnectionOpened?.Invoke( this, new ConnectionInfoEventArgs
			{
				ClientIPAddress = connection.ConnectionInfo.ClientIPAddress,
				CreationTime = connection.ConnectionInfo.CreationTime,
				Id = connection.Id
			} );
		}

		/// <summary>
		/// Only the call that actually finds the connection raises ConnectionClosed and disposes
		/// it; repeated or unknown removals are just traced. The event args are built inside the
		/// lock, but the event and Dispose run outside it, so handlers never hold the list lock.
		/// </summary>
		internal void RemoveConnection( WebGatewayConnection connection )
		{
			ConnectionInfoEventArgs args = null;
			lock( ( ( ICollection )this.connections ).SyncRoot )
			{
				if( this.connections.Contains( connection ) == true )
				{
					DebugTrace.WriteLine( DebugTraceLevel.Warning, TraceModuleName, $"Connection removed. (client IP:Port={connection.ConnectionInfo?.ClientIPAddress}, ID={connection.Id})" );
					this.connections.Remove( connection );

					args = new ConnectionInfoEventArgs
					{
						ClientIPAddress = connection.ConnectionInfo.ClientIPAddress,
						CreationTime = connection.ConnectionInfo.CreationTime,
						Id = connection.Id
					};
				}
				else
				{
					DebugTrace.WriteLine( DebugTraceLevel.Info, TraceModuleName, "Connection with id={0} does not exist", connection.Id );

				}

			}

			if( args != null )
			{
				ConnectionClosed?.Invoke( this, args );

				// Disposing closes the connection and its message handler only after subscribers
				// have been told.
				connection.Dispose();
			}
		}
		#endregion
		#region implementation of JSON (de)serializer
		/// <summary>
		/// Wraps one shared JsonSerializerSettings instance whose TypeNameHandling and converter
		/// list are changed per call, which is why Serialize and Deserialize take settingsLock.
		/// </summary>
		internal class JsonSerializer : IJsonSerializer
		{
			/// <summary>
			/// Null properties are omitted, and ReadAhead lets a $type property be found anywhere
			/// in an object, not only first. The custom converters write DateTime as epoch
			/// milliseconds and byte arrays as number arrays.
			/// </summary>
			public readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings()
			{
				NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
				DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Local,
				MetadataPropertyHandling = Newtonsoft.Json.MetadataPropertyHandling.ReadAhead,
				Converters = new List<JsonConverter>() { new RaldeRen.WebGateway.Serialization.JavaScriptMsDateTimeConverter(), new RaldeRen.WebGateway.Serialization.ByteArrayConverter() },
				Error = ( sender, e ) =>
				{
					DebugTrace.WriteLine( DebugTraceLevel.Critical, WebGatewayService.TraceModuleName, WebGatewayTraceGroups.Error, "Serialization error: " + e.ErrorContext?.Error?.Message );
				}
			};

			private readonly HashSet<Type> typesToSerializeWithStringEnumConverter = new HashSet<Type>();
			private readonly JsonConverter stringEnumConverter = new StringEnumConverter();
			private readonly object settingsLock = new object();

			/// <summary>
			/// Type names are switched off while writing, so outgoing JSON never contains $type
			/// even after AddServerObjectBinder enabled them. The StringEnumConverter is added only
			/// when the object's exact runtime type was registered, and once added it applies to
			/// every enum in the graph. The finally block restores both changes even when
			/// serialization throws.
			/// </summary>
			public string Serialize( object toSerializeObject )
			{
				lock( this.settingsLock )
				{
				TypeNameHandling defaultTypeNameHandlingSetting = this.Settings.TypeNameHandling;
				this.Settings.TypeNameHandling = TypeNameHandling.None;

				// We do not want to serialize enum values as integers
				if( this.typesToSerializeWithStringEnumConverter.Contains( toSerializeObject.GetType() ) )
				{
					this.Settings.Converters.Add( this.stringEnumConverter );
				}

				try
				{
					return Newtonsoft.Json.JsonConvert.SerializeObject( toSerializeObject, Newtonsoft.Json.Formatting.None, this.Settings );
				}
				finally
				{
					this.Settings.TypeNameHandling = defaultTypeNameHandlingSetting;

					this.Settings.Converters.Remove( this.stringEnumConverter );
				}
				}
			}

			/// <summary>
			/// Uses whatever TypeNameHandling and binder AddServerObjectBinder configured, so
			/// incoming $type names are resolved through KnownTypesSerializationBinder.
			/// </summary>
			public T Deserialize<T>( string str )
			{
				lock( this.settingsLock )
				{
				this.Settings.Error = ( object sender, Newtonsoft.Json.Serialization.ErrorEventArgs args ) =>
				{
					VerboseConsole.WriteLine( "" );
				};
				return Newtonsoft.Json.JsonConvert.DeserializeObject<T>( str, this.Settings );
				}
			}

			/// <summary>
			/// Recursively turns a JArray into nested object arrays and a JValue into its plain CLR
			/// value, e.g. [1,[2,"a"]] becomes object[]{1, object[]{2, "a"}}. Any other input,
			/// including a JObject, is returned unchanged.
			/// </summary>
			public object ToObjectArray( object o )
			{
				if( o is JArray )
				{
					return ( ( JArray )o ).Select( ToObjectArray ).ToArray();
				}

				if( o is JValue val )
				{
					return val.ToObject<object>();
				}
				return o;
			}

			/// <summary>
			/// Turns on type names for all objects and limits resolution to the given dictionary;
			/// incoming $type names are looked up exactly as written, so keys must match them.
			/// </summary>
			public void AddServerObjectBinder( IDictionary<string, Type> types )
			{
				this.Settings.TypeNameHandling = TypeNameHandling.All;
				this.Settings.SerializationBinder = new KnownTypesSerializationBinder( types );
			}

			public bool IsErrorType( object parameter )
			{
				return parameter is JToken;
			}

			/// <summary>
			/// Registration is by exact type, and the set ignores duplicates.
			/// </summary>
			public void AddStringEnumConverter( Type type )
			{
				this.typesToSerializeWithStringEnumConverter.Add( type );
			}

			internal class KnownTypesSerializationBinder : ISerializationBinder
			{
				private readonly IDictionary<string, Type> fullNameToType;

				public KnownTypesSerializationBinder( IDictionary<string, Type> fullNameToType )
				{
					this.fullNameToType = fullNameToType;
				}

				/// <summary>
				/// An unknown name is traced and mapped to null rather than throwing here.
				/// </summary>
				public Type BindToType( string assemblyName, string typeName )
				{
					if( !this.fullNameToType.ContainsKey( typeName ) )
					{
						DebugTrace.WriteLine( DebugTraceLevel.Critical, TraceModuleName, WebGatewayTraceGroups.DataSerialization, "Type '" + typeName + "' not found" );
						return null;
					}
					return this.fullNameToType[typeName];
				}

				/// <summary>
				/// Writes only the short type name with no assembly, matching the keys BindToType
				/// looks up.
				/// </summary>
				public void BindToName( Type serializedType, out string assemblyName, out string typeName )
				{
					assemblyName = null;
					typeName = serializedType.Name;
				}
			}
		}
		#endregion
	}
}
