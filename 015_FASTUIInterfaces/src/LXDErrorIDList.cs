using System.Globalization;
using System.Xml.Linq;
using LXD;

namespace FAST.UI.Interfaces
{
    /// <summary>
    /// Error ID list held as XML, a raw element for lookup by id plus a document kept in index
    /// order.
    /// </summary>
    public class LXDErrorIDList : ILXDErrorIDList
    {
        #region members
        /// <summary>
        /// unsorted list to locate first error definition for a given id
        /// </summary>
        public XElement XElementList
        { get; set; }

        /// <summary>
        /// sorted list to compare errors id's in the same lxd list by 
        /// increment of index
        /// </summary>
        public LanrovelXmlDocument LXDList
        { get; set; }

        /// <summary>
        /// Culture the error texts are read for; nothing here sets it, so it starts null.
        /// </summary>
        public CultureInfo CultureInfo
        { get; set; }

        public string CommunicationPath
        { get; set; }

        public string LdpFile
        { get; set; }

        public string LxdFile
        { get; set; }
        #endregion
    } // class
} // namespace
