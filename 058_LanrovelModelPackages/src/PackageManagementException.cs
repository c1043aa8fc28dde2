/*
 * Serializable exception for package management that can carry the Guid of the package involved.
 * Its constructors cover the usual message, inner exception and serialization forms, each with a
 * variant that takes a package id. PackageId exposes the stored id. GetObjectData adds that id to
 * the base exception data.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Lanrovel.Model.Packages
{
	[Serializable]
	public class PackageManagementException : Exception
	{
		/// <summary>
		/// Set only in constructors; for example, new PackageManagementException("x").PackageId is
		/// Guid.Empty because no id is passed.
		/// </summary>
		readonly Guid packageId;


		public PackageManagementException(Guid packageId)
		{
			this.packageId = packageId;
		}


		public PackageManagementException()
		{ }

		public PackageManagementException(string message)
		: base(message)
		{ }

		public PackageManagementException(string message, Exception innerException)
		: base(message, innerException)
		{ }


		protected PackageManagementException(SerializationInfo info, StreamingContext context)
		: base(info, context)
		{ }


		public PackageManagementException(Guid packageId, string message)
		: base(message)
		{
			this.packageId = packageId;
		}

		public PackageManagementException(Guid packageId, string message, Exception innerException)
		: base(message, innerException)
		{
			this.packageId = packageId;
		}


		/// <summary>
		/// Takes the package id as an argument and does not read it from the serialization info.
		/// </summary>
		protected PackageManagementException(Guid packageId, SerializationInfo info, StreamingContext context)
		: base(info, context)
		{
			this.packageId = packageId;
		}


		public Guid PackageId
		{
			get
			{
				return this.packageId;
			}
		}


		/// <summary>
		/// Demands serialization-formatter permission from callers before the exception state,
		/// including PackageId, is written.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// Stored under the name "PackageId", alongside the data the base class wrote.
			info.AddValue("PackageId", PackageId);
		}
	}
}
