using RaldeRen.Runtime.System.DataAccess;
using RaldeRen.WebGateway.Commands.Items;

namespace RaldeRen.WebGateway.Commands.Subclasses
{
	/// <summary>
	/// Class represents a runtime variable and its last used ChangeItem. This class is used in the Session class and instantiated on server method Attach.
	/// </summary>
	public class AttachedItem
	{

		/// <summary>
		/// Gets or sets the remote variable.
		/// </summary>
		/// <value>The remote variable.</value>
		public IVariable Variable { get; set; }

		/// <summary>
		/// Gets or sets the latest change item.
		/// </summary>
		/// <value>The latest change item.</value>
		public ChangeItem LatestChangeItem { get; set; }
	}
}
