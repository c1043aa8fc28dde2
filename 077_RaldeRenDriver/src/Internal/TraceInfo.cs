using System;
using System.Xml;
using RaldeRen.Driver.Tools;
namespace RaldeRen.Driver.Internal
{
    /// <summary>
    /// Stores trace informations for driver CORE
    /// </summary>
    internal class TraceInfo
    {
        /// <summary>
        /// Is Changing of Groups enabled?
        /// </summary>
        internal bool ChangeGroups { get; private set; }

        /// <summary>
        /// Is Change of Single Items enabled?
        /// </summary>
        internal bool ChangeItemIDs { get; private set; }

        internal TraceInfo(XmlTextReader xmlReader)
        {
            // A missing attribute yields false, so tracing of these changes stays off unless it is
            // configured.
            ChangeGroups = XMLTools.ReadAttribute(xmlReader, "Groups", false);
            ChangeItemIDs = XMLTools.ReadAttribute(xmlReader, "ItemIDs", false);
        }
    }
}
