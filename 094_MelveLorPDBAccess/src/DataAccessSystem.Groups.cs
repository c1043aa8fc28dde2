namespace MelveLor.PDB.Access
{
    internal partial class DataAccessSystem
    {
        /// <summary>
        /// The OPC group nodes below the "Groups" node of this system's tree.
        /// </summary>
        private NodeCollection Groups
        {
            get { return _systemRoot.FlatNodes["Groups"].Children; }
        }

        private GroupNode GetGroup(int index)
        {
            return new GroupNode(Groups[index]);
        }

        /// <summary>
        /// An OPC group node: its name and whether it is enabled (its Enabled parameter).
        /// </summary>
        private sealed class GroupNode
        {
            private readonly Node _node;

            internal GroupNode(Node node)
            {
                _node = node;
            }

            internal string GroupName
            {
                get { return _node.DBParameters.Contains("Name") ? _node.DBParameters["Name"].Value as string : _node.Text; }
            }

            internal bool Active
            {
                get { return _node.DBParameters.Contains("Enabled") && true.Equals(_node.DBParameters["Enabled"].Value); }
                set
                {
                    if (_node.DBParameters.Contains("Enabled"))
                    {
                        _node.DBParameters["Enabled"].Value = value;
                    }
                }
            }
        }
    }
}
