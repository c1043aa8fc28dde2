/*
 * Holds one keyed page of editor data taken from a node: the node's system and node type, plus
 * three EditorTable instances for parameters, items and sub-groups. Each table setter disposes the
 * table it replaces, so the page owns the tables it holds. The three change flags ask each table
 * for pending edits.
 */
using System;
using MelveLor.PDB;

namespace MelveLor.PDB
{
    public class SystemDataPage : IDisposable
    {
        private bool _disposed;

        private string _key;
        private SystemTypes _senderSystemType;
        private NodeTypes _senderNodeType;
        private EditorTable _parameters;
        private EditorTable _etItems;
        private EditorTable _etSubGroups;

        /// <summary>
        /// Only the node's two type values are kept, not the node itself, and all tables start out
        /// null.
        /// </summary>
        public SystemDataPage(string key, Node node)
        {
            _key = key;
            _senderSystemType = node.SystemType;
            _senderNodeType = node.NodeType;
        }

        /// <summary>
        /// Copies references only, so both pages then point at the same tables, and replacing or
        /// disposing a table through one page affects the other.
        /// </summary>
        public SystemDataPage(SystemDataPage dataPage)
        {
            _key = dataPage._key;
            _senderSystemType = dataPage._senderSystemType;
            _senderNodeType = dataPage._senderNodeType;
            _parameters = dataPage._parameters;
            _etItems = dataPage._etItems;
            _etSubGroups = dataPage._etSubGroups;
        }

        /// <summary>
        /// The finalizer passes false, so no table is disposed from here and only the fields are
        /// cleared.
        /// </summary>
        ~SystemDataPage()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the item and sub-group tables are released here, and the fields are nulled even on
        /// a repeat call, so a second Dispose has nothing left to release.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_etItems != null) _etItems.Dispose();
                    if (_etSubGroups != null) _etSubGroups.Dispose();
                }
            }
            _disposed = true;
            _etItems = null;
            _etSubGroups = null;
        }

        public string Key
        {
            get { return _key; }
        }

        public SystemTypes SenderSystemType
        {
            get { return _senderSystemType; }
        }

        public NodeTypes SenderNodeType
        {
            get { return _senderNodeType; }
        }

        public EditorTable Parameter
        {
            get { return _parameters; }
            set
            {
                // Casting to object forces a reference comparison. Reassigning the same instance
                // keeps it alive, while any other value, including null, disposes the previous
                // table first.
                if (_parameters != null && (object)value != (object)_parameters)
                {
                    _parameters.Dispose();
                }
                _parameters = value;
            }
        }

        public bool ParameterChanged
        {
            get
            {
                if (_parameters != null)
                {
                    // The result of GetChanges is disposed right after the null test, and a
                    // non-null result means the table has pending edits.
                    using (var changes = _parameters.GetChanges())
                    {
                        return (changes != null);
                    }
                }
                return false;
            }
        }

        public EditorTable Items
        {
            get { return _etItems; }
            set
            {
                // Same ownership rule as Parameter: the replaced item table is disposed unless it
                // is the incoming instance.
                if (_etItems != null && (object)value != (object)_etItems)
                {
                    _etItems.Dispose();
                }
                _etItems = value;
            }
        }

        public bool ItemsChanged
        {
            get
            {
                if (_etItems != null)
                {
                    using (var changes = _etItems.GetChanges())
                    {
                        return (changes != null);
                    }
                }
                return false;
            }
        }

        public EditorTable SubGroups
        {
            get { return _etSubGroups; }
            set
            {
                if (_etSubGroups != null && (object)value != (object)_etSubGroups)
                {
                    _etSubGroups.Dispose();
                }
                _etSubGroups = value;
            }
        }

        public bool GroupsChanged
        {
            get
            {
                if (_etSubGroups != null)
                {
                    // Returns false while no sub-group table is set.
                    using (var changes = _etSubGroups.GetChanges())
                    {
                        return (changes != null);
                    }
                }
                return false;
            }
        }
    }
}
