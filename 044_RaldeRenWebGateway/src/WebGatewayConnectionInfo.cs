/*
 * Describes one client connection, and CreationTime is set in local time, not UTC, when the object
 * is built.
 */
using System;

namespace RaldeRen.WebGateway
{
	public class WebGatewayConnectionInfo
	{
		public DateTime CreationTime { get; set; }
		public string ClientIPAddress { get; set; }
		public int Id { get; set; }

		public WebGatewayConnectionInfo()
		{
			CreationTime = DateTime.Now;
		}
	}
}
