/*
 * Copies an exception's message, source, help link and short type name into settable properties
 * that can be carried without the exception object.
 */
using System;

namespace RaldeRen.Communication
{
	public class RemException
	{
		#region constructors

		public RemException(Exception ex)
		{
			HelpLink = ex.HelpLink;
			OrginalTypeName = ex.GetType().Name;
			Message = ex.Message;
			Source = ex.Source;
		}

		#endregion

		#region public properties

		public string OrginalTypeName { get; set; }

		public string HelpLink { get; set; }


		public int HResult { get; set; }


		public string Message { get; set; }


		public string Source { get; set; }

		#endregion
	}
}
