/*
 * Error ID list variant whose errors are string table entries rather than device errors.
 */
using System.Collections.Generic;
using System.Globalization;
using LXD;

namespace FAST.UI.Interfaces
{
    public class LXDSpecificErrorIDList : ILXDErrorIDList
    {
        #region members
        /// <summary>
        /// Only reachable through this class, because ILXDErrorIDList does not declare it.
        /// </summary>
        public List<LXDStringTableEntry> ErrorList
        { get; set; }

        public CultureInfo CultureInfo
        { get; set; }

        public string CommunicationPath
        { get; set; }

        public string LdpFile
        { get; set; }

        public string LxdFile
        { get; set; }
        #endregion
    }
}
