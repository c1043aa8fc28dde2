using System.Windows.Forms;
using System.Xml;

namespace RaldeRen.TextImExport {
    /// <summary>
    /// Settings and State are stored consistently depending on chosen file type.
    /// </summary>
	public enum ProjectFileType {
		/// <summary>
		/// Unknown is the default value, so an unset file type reads as Unknown.
		/// </summary>
		Unknown, Access, Xml, Tortabex
	}
}
