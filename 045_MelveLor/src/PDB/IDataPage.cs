/*
 * Describes a disposable page of editor tables for one node, with flags reporting which tables
 * changed.
 */
using System;

namespace MelveLor.PDB
{
    public interface IDataPage : IDisposable
    {
        string Key { get; }

        SystemTypes SenderSystemType { get; }

        NodeTypes SenderNodeType { get; }

        EditorTable Parameter { get; set; }

        bool ParameterChanged { get; }

        EditorTable Items { get; }

        bool ItemsChanged { get; }

        EditorTable SubGroups { get; }

        bool GroupsChanged { get; }

    }
}
