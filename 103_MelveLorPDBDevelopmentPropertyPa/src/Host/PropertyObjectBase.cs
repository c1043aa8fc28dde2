using System;
using System.Data;
using MelveLor.PDB;
using MelveLor.PDB.Collections;

namespace MelveLor.Development
{
    // The studio's property-object base classes. They belong to the MelveLor.Development library
    // (140), which does not reference the project database contracts (045/097) that they use, so
    // they are built here beside their only callers.

    /// <summary>
    /// An object the studio's property window shows: it names the pages (EditDialogTypes) that the
    /// window creates as tabs, reports changes and applies them.
    /// </summary>
    [Serializable]
    public abstract class PropertyObjectBase
    {
        /// <summary>
        /// Raised by OnChanged whenever a property of the object is set.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised after ApplyChanges has handed the changes on.
        /// </summary>
        public event EventHandler ChangesApplied;

        /// <summary>
        /// The page types (PropertyDialogBase + IPropertyDialog) shown for this object, in order;
        /// null shows none.
        /// </summary>
        public abstract Type[] EditDialogTypes { get; }

        /// <summary>
        /// true once a property was set and not yet applied.
        /// </summary>
        public bool HasChanges { get; private set; }

        /// <summary>
        /// The project the object belongs to; the studio's open project unless set.
        /// </summary>
        public DevelopmentProject Project { get; set; } = DevelopmentProject.Current;

        public virtual void ApplyChanges()
        {
            if (HasChanges)
            {
                HasChanges = false;
                OnChangesApplied();
            }
        }

        /// <summary>
        /// Reports a change made to the row by a helper of the property object
        /// (HistoricalFileStorageHelper), as the object's own setters do.
        /// </summary>
        public void DataRowHasChanged()
        {
            OnChanged();
        }

        protected void OnChanged()
        {
            HasChanges = true;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called after the changes are applied.
        /// </summary>
        protected virtual void OnChangesApplied()
        {
            ChangesApplied?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A property object over one row of a project database data page (the node's Parameter row or
    /// one of its Items rows). The properties of the derived classes read and write the row;
    /// ApplyChanges hands the data page back to the project through its communicator.
    /// </summary>
    [Serializable]
    public abstract class DataRowObjectBase : PropertyObjectBase
    {
        protected DataRow _dataRow;
        protected IDataPage _dataPage;

        protected DataRowObjectBase(IDataPage dataPage, DataRow dataRow)
        {
            _dataPage = dataPage;
            _dataRow = dataRow;
        }

        public IDataPage DataPage
        {
            get { return _dataPage; }
        }

        public DataRow DataRow
        {
            get { return _dataRow; }
        }

        /// <summary>
        /// The system of the data page the row comes from.
        /// </summary>
        public SystemTypes SystemType
        {
            get { return DataPage == null ? SystemTypes.None : DataPage.SenderSystemType; }
        }

        /// <summary>
        /// The node type of the data page the row comes from.
        /// </summary>
        public NodeTypes NodeType
        {
            get { return DataPage == null ? NodeTypes.None : DataPage.SenderNodeType; }
        }

        /// <summary>
        /// The table of the row with its column configuration.
        /// </summary>
        public EditorTable Table
        {
            get { return _dataRow?.Table as EditorTable; }
        }

        public ConfigurationDictionary Configuration
        {
            get { return Table?.Configuration; }
        }

        /// <summary>
        /// The editor the data page was read for (ICommunicator.GetDataPage).
        /// </summary>
        public Guid EditorGuid { get; set; }

        /// <summary>
        /// Writes the data page back through the project's communicator when a property was set.
        /// </summary>
        public override void ApplyChanges()
        {
            if (HasChanges && DataPage != null && Project?.Communicator != null)
            {
                Project.Communicator.SetDataPage(DataPage, EditorGuid);
            }
            base.ApplyChanges();
        }

        /// <summary>
        /// The text for a name from the table of the object's namespace.
        /// </summary>
        public string GetText(string name)
        {
            return CText.GetText(GetType().Assembly, GetType().Namespace + ".Texts", name);
        }
    }
}
