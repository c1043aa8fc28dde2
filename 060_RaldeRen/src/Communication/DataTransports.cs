/*
 * Plain wire-level carriers for byte posts, channel and client descriptions and the channel
 * manager's event payloads, each with a Clone that yields a separate object and a ToString for
 * tracing. Only ClientInfoTransport holds hidden state: an authorization override that its
 * UserName and UserDomainName getters prefer over the plain values.
 */
using System;
using RaldeRen.Communication.Authorization;

namespace RaldeRen.Communication
{
	public sealed class SendOrPostBytesDataTransport
	{
		#region constructors

		public SendOrPostBytesDataTransport()
		{
			// Every new instance draws the next id from RequestIdGenerator, so even an object
			// whose RequestId is later overwritten still uses up an id.
			RequestId = RequestIdGenerator.CreateId();
		}

		#endregion

		#region public properties

		public SendOrPostBytesDataType Type { get; set; }

		public uint RequestId { get; set; }

		public byte[] Bytes { get; set; }

		#endregion

		#region public methods

		/// <summary>
		/// Reports the byte count, not the bytes, and 0 when Bytes is null; e.g. RequestId 42
		/// carrying 10 bytes prints as "[&lt;Type&gt;, 42, 10]".
		/// </summary>
		public override string ToString() => $"[{Type}, {RequestId}, {(Bytes != null ? Bytes.Length : 0)}]";

		#endregion
	}

	public sealed class ChannelInfoTransport
	{
		#region public properties

		public Uri ChannelUri { get; set; }

		public Guid Owner { get; set; }

		#endregion

		public ChannelUnregisterMode UnregisterMode { get; set; }
		#region public methods

		/// <summary>
		/// UnregisterMode is copied, so the clone keeps the mode of the original.
		/// </summary>
		public ChannelInfoTransport Clone()
		{
			// MemberwiseClone is shallow, so the clone shares the same Uri instance, while the
			// Guid and enum values are copied.
			return (ChannelInfoTransport)MemberwiseClone();
		}

		public override string ToString()
		{
			return $"ChannelInfoTransport(Uri: {ChannelUri}, Owner: {Owner}, UnregisterMode: {UnregisterMode})";
		}

		#endregion
	}

	public sealed class InitialClientInfoTransport
	{
		#region public properties

		public Guid Id { get; set; }

		public DateTime Started { get; set; }

		public string Alias { get; set; }

		public string UserName { get; set; }

		public string OSVersion { get; set; }

		public string MachineName { get; set; }

		public string UserDomainName { get; set; }

		public string DotNetVersion { get; set; }

		#endregion

		#region public methods

		public InitialClientInfoTransport Clone()
		{
			// All fields are copied to the clone.
			return (InitialClientInfoTransport)MemberwiseClone();
		}

		public override string ToString()
		{
			return $"InitialClientInfoTransport('{Alias}', Id: {Id})";
		}
		#endregion
	}

	public sealed class ClientInfoTransport
	{
		#region fields

		private string userName;

		private string userDomainName;

		private string authorizedUserName;

		private string authorizationUserDomainName;

		#endregion

		#region public properties

		public Guid Id { get; set; }

		public DateTime Started { get; set; }

		public string Alias { get; set; }

		public string UserName
		{
			// An authorized name set by SetAuthorization wins; with none, or a null one, the plain
			// value assigned through the setter is returned.
			get { return authorizedUserName ?? userName; }
			set { userName = value; }
		}

		public string OSVersion { get; set; }

		public string MachineName { get; set; }

		public string UserDomainName
		{
			get
			{
				return authorizationUserDomainName ?? userDomainName;
			}
			set { userDomainName = value; }
		}

		public string DotNetVersion { get; set; }

		#endregion

		#region public methods

		public ClientInfoTransport Clone()
		{
			// Copies through the getters, so the clone stores the effective names as its plain
			// values and carries no override: with userName "a" and SetAuthorization("b", "d"),
			// the clone reports "b", and ResetAuthorization on the clone still leaves "b".
			return new ClientInfoTransport
			{
				Id = Id,
				Started = Started,
				Alias = Alias,
				UserName = UserName,
				OSVersion = OSVersion,
				MachineName = MachineName,
				UserDomainName = UserDomainName,
				DotNetVersion = DotNetVersion
			};
		}

		public void SetAuthorization(string user, string domain)
		{
			authorizedUserName = user;
			authorizationUserDomainName = domain;
		}

		/// <summary>
		/// Drops both overrides, so the getters fall back to the values last assigned through the
		/// setters.
		/// </summary>
		public void ResetAuthorization()
		{
			authorizedUserName = null;
			authorizationUserDomainName = null;
		}

		public override string ToString()
		{
			return $"ClientInfoTransport(Id: {Id})";
		}
		#endregion
	}

	public class ChannelRegisteredEventArgsTransport : EventArgs
	{
		#region public properties

		public ChannelInfoTransport Channel { get; set; }

		#endregion

		#region public methods

		public ChannelRegisteredEventArgsTransport Clone()
		{
			// The channel is cloned through ChannelInfoTransport.Clone; a null channel stays null.
			return new ChannelRegisteredEventArgsTransport { Channel = Channel != null ? Channel.Clone() : null };
		}

		public override string ToString()
		{
			return $"[{Channel}]";
		}
		#endregion
	}

	public class ChannelUnregisteredEventArgsTransport : EventArgs
	{
		#region public properties

		/// <summary>
		/// Only the URI travels for an unregistration, while the registration payload carries the
		/// owner and the unregister mode as well.
		/// </summary>
		public Uri Channel { get; set; }

		#endregion

		#region public methods

		public ChannelUnregisteredEventArgsTransport Clone()
		{
			return new ChannelUnregisteredEventArgsTransport { Channel = Channel };
		}

		public override string ToString()
		{
			return $"[{Channel}]";
		}
		#endregion
	}

	public class ClientConnectedEventArgsTransport : EventArgs
	{
		#region public properties

		public ClientInfoTransport Client { get; set; }

		#endregion

		#region public methods

		public ClientConnectedEventArgsTransport Clone()
		{
			// Clones the client through ClientInfoTransport.Clone, so an authorization override is
			// flattened into plain values in the copy.
			return new ClientConnectedEventArgsTransport { Client = Client != null ? Client.Clone() : null };
		}

		public override string ToString()
		{
			return $"[{Client}]";
		}
		#endregion
	}

	public class ClientJoinedEventArgsTransport : EventArgs
	{
		#region public properties

		/// <summary>
		/// Join, leave and disconnect payloads carry only the client's Guid, not a
		/// ClientInfoTransport.
		/// </summary>
		public Guid Client { get; set; }

		public Uri Channel { get; set; }

		#endregion

		#region public methods

		public ClientJoinedEventArgsTransport Clone()
		{
			return new ClientJoinedEventArgsTransport { Client = Client, Channel = Channel };
		}

		public override string ToString()
		{
			return $"[Client: {Client}, Channel: {Channel}]";
		}
		#endregion
	}

	public class ClientLeftEventArgsTransport : EventArgs
	{
		#region public properties

		public Guid Client { get; set; }

		public Uri Channel { get; set; }

		#endregion

		#region public methods

		public ClientLeftEventArgsTransport Clone()
		{
			return new ClientLeftEventArgsTransport { Client = Client, Channel = Channel };
		}

		public override string ToString()
		{
			return $"[Client: {Client}, Channel: {Channel}]";
		}
		#endregion
	}

	public class ClientDisconnectedEventArgsTransport : EventArgs
	{
		#region public properties

		public Guid Client { get; set; }

		#endregion

		#region public methods

		public ClientDisconnectedEventArgsTransport Clone()
		{
			return new ClientDisconnectedEventArgsTransport { Client = Client };
		}

		public override string ToString()
		{
			return $"[{Client}]";
		}
		#endregion
	}
}
