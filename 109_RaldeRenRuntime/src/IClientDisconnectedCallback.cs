using System;
using System.Threading.Tasks;

namespace RaldeRen.Runtime
{
	/// <summary>
	/// This interface defines a callback method which will be called when the client disconnects.
	/// </summary>
	public interface IClientDisconnectedCallback
	{
		#region Methods

		/// <summary>
		/// This method is called when the client disconnected.
		/// <para/>
		/// Use this method to free all client resources.
		/// </summary>
		/// <param name="clientId">The id of the disconnected client.</param>
		Task ClientDisconnected(Guid clientId);

		#endregion
	}
}
