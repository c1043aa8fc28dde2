/*
 * Exposes a SystemDataPage through the IDataPage interface. The given page is passed to the base
 * constructor, and each interface member forwards to the base member of the same name: key, sender
 * types, the parameter, item and subgroup tables, and their changed flags.
 */
using System;

namespace MelveLor.PDB
{
    /// <summary>
    /// Because every member is implemented explicitly, these properties are reachable only through
    /// an IDataPage reference.
    /// </summary>
    internal class DataPage : SystemDataPage, IDataPage, IDisposable
    {
        public DataPage(SystemDataPage dataPage)
            : base(dataPage)
        {}

        string IDataPage.Key
        {
            get { return base.Key; }
        }

        SystemTypes IDataPage.SenderSystemType
        {
            get { return base.SenderSystemType; }
        }

        NodeTypes IDataPage.SenderNodeType
        {
            get { return base.SenderNodeType; }
        }

        EditorTable IDataPage.Parameter
        {
            get { return base.Parameter; }
            // Parameter is the only member the interface can assign. Items and SubGroups are
            // read-only here.
            set { base.Parameter = value; }
        }

        bool IDataPage.ParameterChanged
        {
            get { return base.ParameterChanged; }
        }

        EditorTable IDataPage.Items
        {
            get { return base.Items; }
        }

        bool IDataPage.ItemsChanged
        {
            get { return base.ItemsChanged; }
        }

        EditorTable IDataPage.SubGroups
        {
            get { return base.SubGroups; }
        }

        bool IDataPage.GroupsChanged
        {
            get { return base.GroupsChanged; }
        }
    }
}
